using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// One character's live copy of a weapon: its ammo, its model in the hand and that model's hook.
    /// </summary>
    [System.Serializable]
    public class RuntimeWeapon
    {
        public Weapon w_actual;
        public int curAmmo;
        public int curCarrying;
        public GameObject m_instance;
        public WeaponHook w_hook;
        public float lastFired;

        /// <summary>
        /// Takes one round from the magazine and fires the model: the shot sound, and for a
        /// grenade weapon the thrown grenade.
        /// </summary>
        public void ShootWeapon()
        {
            curAmmo--;
            PlayAudio();
            if (w_actual.useGren)
            {
                w_hook.ThrowGrenade();
            }
        }

        public void PlayAudio()
        {
            w_hook.PlayAudio(w_actual.audio.shot, 1f);
        }
    }
}
