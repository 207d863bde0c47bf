using UnityEngine;
using CnControls;

namespace MyTPS
{
    /// <summary>
    /// Flies a helicopter from the touch axes "HeliHor" (turn), "HeliVer" (forward) and "HeliUp"
    /// (climb) while the player is aboard; without a pilot it sinks to the ground. At 0 health it
    /// explodes and is destroyed, and its rider dies.
    /// </summary>
    public class HelicopterController : MonoBehaviour
    {
        public float health = 500f;
        public Transform sitPoint; // the pilot's seat; the rider is its first child
        public float flySpeed = 20f;
        public float climbSpeed = 6f;
        public float turnSpeed = 60f;
        public float maxHeight = 150f;
        [HideInInspector]
        public bool aboard; // set by DriveVehicle while the player flies it

        /// <summary>
        /// Resting at ground height, where the player may get out.
        /// </summary>
        public bool IsOnGround { get; private set; }

        float rest; // height of the pivot above the ground when landed

        void Start()
        {
            rest = transform.position.y - Ground();
        }

        void Update()
        {
            float dt = Time.deltaTime;
            float floor = Ground() + rest;
            Vector3 p = transform.position;
            float climb = aboard ? CnInputManager.GetAxis("HeliUp") : -1f;
            p.y = Mathf.Clamp(p.y + climb * climbSpeed * dt, floor, System.Math.Max(maxHeight, floor));
            IsOnGround = p.y <= floor + 0.05f;
            if (aboard && !IsOnGround)
            {
                transform.Rotate(new Vector3(0f, CnInputManager.GetAxis("HeliHor") * turnSpeed * dt, 0f));
                p += transform.forward * (CnInputManager.GetAxis("HeliVer") * flySpeed * dt);
            }
            transform.position = p;
        }

        /// <summary>
        /// Height of the first surface below that is not part of the helicopter, or 0.
        /// </summary>
        float Ground()
        {
            Vector3 o = transform.position;
            RaycastHit hit;
            for (int i = 0; i < 4 && Physics.Raycast(o, -Vector3.up, out hit, 1000f, ~0, QueryTriggerInteraction.Ignore); i++)
            {
                if (hit.transform.root != transform)
                    return hit.point.y;
                o = hit.point - Vector3.up * 0.01f;
            }
            return 0f;
        }

        public void HitVehicle(float damage)
        {
            if (health <= 0)
                return;
            health -= damage;
            if (health > 0)
                return;
            ObjectPooler.instance.SpawnFromPool("Expl", transform.position, Quaternion.identity).GetComponent<ParticleSystem>().Play();
            // The rider is taken off first so that the Destroy below does not take them along.
            if (sitPoint != null && sitPoint.childCount != 0)
            {
                Transform rider = sitPoint.GetChild(0);
                rider.parent = null;
                StatesManager sm = rider.GetComponent<StatesManager>();
                if (sm != null)
                    sm.DeathInVehicle(false);
            }
            Destroy(gameObject);
        }
    }
}
