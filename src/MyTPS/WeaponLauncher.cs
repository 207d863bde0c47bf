/*
 * Fires a pooled rocket from this transform with a pooled muzzle flash, random spread, optional
 * camera shake and a random gun sound, limited by a cooldown.
 */
using UnityEngine;

namespace MyTPS
{
    public class WeaponLauncher : MonoBehaviour
    {
        public float FireRate = 0.1f, Spread = 1, ForceShoot = 8000;
        public bool OnActive;

        public GameObject Missile, Muzzle;

        public AudioClip[] SoundGun;
        public AudioClip SoundReloading, SoundReloaded;

        public float MuzzleLifeTime = 2f;

        public bool shake;

        private float nextFireTime;

        AudioSource audioSource;

        void Start()
        {
            audioSource = GetComponent<AudioSource>();
        }

        public void Shoot()
        {
            // nextFireTime is set to now and then raised by FireRate below, so the next shot needs
            // Time.time above now plus FireRate. With FireRate 0.1, a shot at 1.0 allows the next
            // one after 1.1.
            if (Time.time > nextFireTime)
            {
                nextFireTime = Time.time;
                if (shake)
                    EZCameraShake.CameraShaker.Instance.ShakeOnce(4f, 6f, 0.2f, 1.2f);

                Vector3 position = transform.position;
                Quaternion rotation = transform.rotation;
                var muz = ObjectPooler.instance.SpawnFromPool("Muzzle", position, rotation);
                muz.GetComponent<ParticleSystem>().Play();
                // Parenting keeps the flash on the barrel while the launcher moves.
                muz.transform.parent = transform;

                // Each axis gets up to ±Spread/100 added to the unit forward vector, so Spread 1
                // shifts the direction by at most 0.01 per axis.
                Vector3 spread = new Vector3(Random.Range(-Spread, Spread),
                                                                Random.Range(-Spread, Spread),
                                                                Random.Range(-Spread, Spread)) / 100;
                Vector3 dir = transform.forward + spread;

                rotation = Quaternion.LookRotation(dir);
                var missile = ObjectPooler.instance.SpawnFromPool("TankRocket", position, rotation);
                missile.GetComponent<Rigidbody>().AddForce(dir * ForceShoot);

                // SoundGun must hold at least one clip, or the index is out of range.
                audioSource.PlayOneShot(SoundGun[Random.Range(0, SoundGun.Length)]);

                nextFireTime += FireRate;
            }
        }
    }
}
