using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Drives a car or bike as a plain kinematic vehicle: from GameManager's pedals and steering
    /// while the player drives it, slowly ahead while an NPC sits at the wheel. Damage comes through
    /// VehicleHit; at 0 health it explodes once and whoever sits in it dies.
    /// </summary>
    public class AIVehicle : MonoBehaviour
    {
        public VehicleStatus vehicleStatus = VehicleStatus.AI;
        public float health = 1000f;
        [HideInInspector]
        public float mHealth;
        [HideInInspector]
        public bool react; // hit at least once
        public bool policeAI;
        public int hashPolVehicle; // 1 police, 2 SWAT, 3 soldiers: the pool it goes back to
        public bool notPol;

        [Header("Drive")]
        public float maxSpeed = 30f; // m/s; reverse reaches a quarter of it
        public float acceleration = 8f;
        public float turnSpeed = 60f; // degrees a second at 5 m/s or more
        public float trafficSpeed = 6f;
        public int gears = 5;
        public bool automaticGear = true;
        [HideInInspector]
        public bool neutralGear;
        [HideInInspector]
        public int currentGear; // 0 = reverse
        [HideInInspector]
        public float vehicleSpeed; // km/h
        [HideInInspector]
        public float motorRPM;

        float speed; // m/s along forward, negative when reversing
        int manualGear = 1; // manual gearbox: -1 reverse, 0 neutral, 1.. gears
        bool shiftHeld;
        Rigidbody rb;

        void Start()
        {
            rb = GetComponent<Rigidbody>();
            mHealth = health;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            bool player = vehicleStatus == VehicleStatus.Player;
            float gas = player ? GameManager.accelFwd : 0f;
            float back = player ? GameManager.accelBack : 0f;
            if (player && !automaticGear)
            {
                // Each press of shift goes one gear up, or one down while the back pedal is held.
                if (GameManager.shift && !shiftHeld)
                    manualGear = (int)Mathf.Clamp(manualGear + (back > 0 ? -1 : 1), -1, gears);
                shiftHeld = GameManager.shift;
            }

            // Aim at a speed and approach it: coasting slows gently, braking hard.
            float target = 0f, rate = acceleration / 2f;
            if (mHealth <= 0 || (player && GameManager.brake))
                rate = acceleration * 3f;
            else if (!player)
            {
                StatesManager driver = Driver();
                if (driver != null && driver.isAI && !driver.states.isDead)
                {
                    target = trafficSpeed;
                    rate = acceleration;
                }
            }
            else if (automaticGear ? gas > 0 || back > 0 : gas > 0 && manualGear != 0)
            {
                target = automaticGear ? (gas > 0 ? maxSpeed : -maxSpeed / 4f) : maxSpeed * manualGear / gears;
                rate = acceleration * (gas > 0 ? gas : back) * (speed * target < 0 ? 3f : 1f);
            }
            else if (back > 0)
                rate = acceleration * 3f * back;
            speed = Mathf.MoveTowards(speed, target, rate * dt);

            vehicleSpeed = System.Math.Abs(speed) * 3.6f;
            if (automaticGear)
            {
                neutralGear = false;
                currentGear = speed < -0.1f ? 0 : (int)Mathf.Clamp(1 + speed / maxSpeed * gears, 1, gears);
            }
            else
            {
                neutralGear = manualGear == 0;
                currentGear = System.Math.Max(manualGear, 0);
            }
            // RPM climbs from idle to 5000 over each gear's share of the top speed; in neutral it
            // follows the gas pedal.
            int g = System.Math.Max(automaticGear ? currentGear : System.Math.Abs(manualGear), 1);
            float share = System.Math.Abs(speed) / (maxSpeed / gears * g);
            motorRPM = 800f + 4200f * Mathf.Clamp(neutralGear ? gas : share, 0f, 1f);

            // Steering turns in proportion to speed up to 5 m/s, the other way when reversing.
            float steer = player ? GameManager.steerAmount : 0f;
            transform.Rotate(new Vector3(0f, steer * turnSpeed * dt * Mathf.Clamp(speed / 5f, -1f, 1f), 0f));
            Vector3 v = transform.forward * speed;
            if (rb != null && !rb.isKinematic)
                rb.velocity = new Vector3(v.x, rb.velocity.y, v.z);
            else
                transform.position += v * dt;
        }

        public void HitVehicle(float damage, Transform shooter, bool fromGG)
        {
            if (mHealth <= 0)
                return;
            react = true;
            mHealth -= damage;
            if (mHealth > 0)
                return;
            ObjectPooler.instance.SpawnFromPool("Expl", transform.position, Quaternion.identity).GetComponent<ParticleSystem>().Play();
            // A wreck that no DestroyGameObject clears (not traffic) is removed, as the tank's is;
            // its occupants are taken off first so that the Destroy does not take them along.
            bool remove = GetComponent<DestroyGameObject>() == null;
            CarComponents cc = GetComponent<CarComponents>();
            BikeComponents bc = GetComponent<BikeComponents>();
            foreach (Transform seat in cc != null ? cc.sitPoint : new[] { bc != null ? bc.sitPoint : null })
            {
                StatesManager sm = Occupant(seat);
                if (sm == null)
                    continue;
                if (remove)
                    sm.transform.parent = null;
                if (!sm.states.isDead)
                    sm.DeathInVehicle(fromGG);
            }
            if (remove)
                Destroy(gameObject);
        }

        static StatesManager Occupant(Transform seat)
        {
            return seat != null && seat.childCount != 0 ? seat.GetChild(0).GetComponent<StatesManager>() : null;
        }

        /// <summary>
        /// The car's first seat or the bike's seat; null on neither.
        /// </summary>
        public Transform DriverSeat()
        {
            CarComponents cc = GetComponent<CarComponents>();
            BikeComponents bc = GetComponent<BikeComponents>();
            return cc != null ? cc.sitPoint[0] : bc != null ? bc.sitPoint : null;
        }

        /// <summary>
        /// Whoever sits in the driver's seat, or null.
        /// </summary>
        StatesManager Driver()
        {
            return Occupant(DriverSeat());
        }
    }
}
