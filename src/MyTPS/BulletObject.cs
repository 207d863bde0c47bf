using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Grenade tuning read by Bullet: blast radius and centre damage, fall per second, fuse time.
    /// </summary>
    [CreateAssetMenu(menuName = "Single Instances/Bullet")]
    public class BulletObject : ScriptableObject
    {
        public float explosionRadius;
        public float centerDamage;
        public float gravity;
        public float destroyTime;
    }
}
