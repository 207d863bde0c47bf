using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// On a weapon model: plays its sounds and throws grenades from its muzzle.
    /// </summary>
    public class WeaponHook : MonoBehaviour
    {
        public Transform muzzle;
        public float throwSpeed = 20f;
        AudioSource source;

        public void Init()
        {
            source = GetComponent<AudioSource>();
            if (muzzle == null)
            {
                muzzle = transform;
            }
        }

        public void PlayAudio(AudioClip clip, float volume)
        {
            if (clip != null)
            {
                source.PlayOneShot(clip, volume);
            }
        }

        /// <summary>
        /// Throws the pooled "Grenade" from the muzzle toward the holder's aim point.
        /// </summary>
        public void ThrowGrenade()
        {
            StatesManager holder = GetComponentInParent<StatesManager>();
            Vector3 dir = holder != null ? holder.inp.aimPosition - muzzle.position : muzzle.forward;
            GameObject grenade = ObjectPooler.instance.SpawnFromPool("Grenade", muzzle.position, Quaternion.LookRotation(dir));
            grenade.GetComponent<Bullet>().Fly(muzzle.position, dir.normalized * throwSpeed);
        }
    }
}
