/*
 * Drives a pooled projectile in a straight line. On its first collision it plays a pooled
 * explosion, damages characters and vehicles inside a sphere and pushes loose rigidbodies. It then
 * returns itself to the pool by deactivating. Speed is imposed on every physics step, so the
 * object needs no launch force to fly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    public class MoverBullet : MonoBehaviour
    {
        public int Lifetime;
        public GameObject Effect;
        public float Speed = 80f;
        public float DamageRadius = 20f;
        public float ExplosionForce = 1000f;
        public float bulDamage = 300;

        /// <summary>
        /// Clears leftover velocity so the pooled object starts still when it is reactivated.
        /// </summary>
        void OnDisable()
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

        /// <summary>
        /// Velocity is overwritten every step, so gravity and any added force never bend the path.
        /// </summary>
        void FixedUpdate()
        {
            GetComponent<Rigidbody>().velocity = transform.forward * Speed;
        }

        public void Active()
        {
            var exp = ObjectPooler.instance.SpawnFromPool("Expl", transform.position, transform.rotation);
            exp.GetComponent<ParticleSystem>().Play();
            
            ExplosionDamage();

            gameObject.SetActive(false);
        }

        void ExplosionDamage()
        {
            EZCameraShake.CameraShaker.Instance.ShakeOnce(2.5f, 4f, 0.2f, 0.7f);

            // Characters and vehicles are gathered with a fixed layer mask; the physics push below
            // uses layer 10 only.
            var hitColliders = Physics.OverlapSphere(transform.position, DamageRadius, 1 << 14 | 1 << 9);
            var hitVehicles = new List<VehicleHit>();
            foreach (var hitCollider in hitColliders)
            {
                var health = hitCollider.GetComponent<StatesManager>();
                if (health != null)
                {
                    var dis = (transform.position - hitCollider.transform.position).magnitude;
                    // Damage falls linearly with the distance to the hit object's transform, down
                    // to half at DamageRadius. With bulDamage 300 and radius 20, a target 10 away
                    // takes 300 × (1 − 10/40) = 225.
                    var damage = bulDamage * (1 - dis / (DamageRadius * 2));
                    health.ExplosionHit(damage, true, true);
                }
                // Vehicles take a flat bulDamage × 10 with no falloff, once however many of their
                // colliders are found in range.
                var hitVeh = hitCollider.transform.root.GetComponent<VehicleHit>();
                if (hitVeh != null && !hitVehicles.Contains(hitVeh))
                {
                    hitVehicles.Add(hitVeh);
                    hitVeh.HitVehicle(bulDamage * 10, GameManager.instance.player, true);
                }
            }
            var hitc = Physics.OverlapSphere(transform.position, DamageRadius, 1 << 10);
            foreach (var hit in hitc)
            {
                var rigi = hit.GetComponent<Rigidbody>();
                if (rigi != null && !rigi.isKinematic)
                {
                    Vector3 dir = rigi.transform.position - transform.position;
                    rigi.AddForceAtPosition(dir * 20, transform.position, ForceMode.Impulse);
                }
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            Active();
        }
    }
}
