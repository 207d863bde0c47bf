/*
 * An asset with one weapon's settings, made from the Single Instances/Weapon menu; a RuntimeWeapon
 * refers to one through w_actual and, on each shot, plays its audio.shot and throws a grenade when
 * useGren is set.
 */
using UnityEngine;

namespace MyTPS
{
    [CreateAssetMenu(menuName = "Single Instances/Weapon")]
    public class Weapon : ScriptableObject
    {
        public int id;
        public WeaponType weaponType;
        public float fireRate;
        public int magazineAmmo;
        public int maxAmmo;
        public bool scope;
        public GameObject modelPrefab;
        /// <summary>Throws the pooled grenade instead of raycast shots.</summary>
        public bool useGren;
        public int bulletAmount = 1;
        public float spread;
        public float range;
        public float damage;
        public float randomDamage;
        public WeaponAudio audio;

        [System.Serializable]
        public class WeaponAudio
        {
            /// <summary>
            /// A null shot clip plays nothing, as WeaponHook.PlayAudio skips null.
            /// </summary>
            public AudioClip shot;
            public AudioClip reload;
            public AudioClip empty;
        }
    }
}
