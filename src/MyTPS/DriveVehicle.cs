using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// On the player. On foot it shows the get-in button of the nearest vehicle in reach; as
    /// GameManager.GetInOut's flags change it seats the player in a car, bike, helicopter or tank
    /// (swapping UI and cameras) or puts them out beside it.
    /// </summary>
    public class DriveVehicle : MonoBehaviour
    {
        /// <summary>
        /// Car and Bike come first: both are AIVehicles driven with Car_UI.
        /// </summary>
        public enum Vehicle { Car, Bike, Helicopter, Tank }

        public float reach = 4f; // distance from which a vehicle can be entered
        public float getInOutTime = 1f; // length of a get-in or get-out that is not fast
        [HideInInspector]
        public bool gettingIntoOut;

        StatesManager sm;
        TankController tc;
        Transform vehicle, near; // the vehicle sat in; the nearest enterable one on foot
        Vehicle kind, nearKind;
        bool seated, released; // released: the vehicle is given back while the player still sits
        float timer;

        StatesManager Player
        {
            get
            {
                if (sm == null)
                    sm = GetComponent<StatesManager>();
                return sm;
            }
        }

        void Update()
        {
            bool dead = Player.states.isDead;
            if (gettingIntoOut)
            {
                timer -= Time.deltaTime;
                if (timer <= 0f)
                {
                    gettingIntoOut = false;
                    if (released)
                        Unseat();
                    else
                        Switch(true);
                }
            }
            else if (seated)
            {
                if (!released && !dead && !Wanted(kind))
                    GetOut(false);
            }
            else if (!dead)
            {
                FindNear();
                bool getIn = near != null && Wanted(nearKind);
                // A press with nothing of its kind in reach is dropped.
                GameManager.driving = GameManager.helicFlying = GameManager.tank = false;
                if (getIn)
                    GetIn(nearKind, near, false);
            }
            bool show = !seated && !dead && near != null;
            GameManager gm = GameManager.instance;
            gm.getInVehicle.SetActive(show && nearKind <= Vehicle.Bike);
            gm.getInHelic.SetActive(show && nearKind == Vehicle.Helicopter);
            gm.getInTank.SetActive(show && nearKind == Vehicle.Tank);
        }

        /// <summary>
        /// On foot, out of any vehicle.
        /// </summary>
        public void Init()
        {
            FastOut();
            Player.curState = CharState.normal;
            GameManager.driving = GameManager.helicFlying = GameManager.tank = false;
        }

        public void FastIn(Vehicle k, GameObject go)
        {
            FastOut();
            GetIn(k, go.transform, true);
        }

        public void FastOut()
        {
            gettingIntoOut = false;
            if (!seated)
                return;
            if (!released)
                Release();
            Unseat();
        }

        /// <summary>
        /// The player died in the seat: the vehicle is given back and the body stays until
        /// FastOut (PlayerManager's death) takes it out.
        /// </summary>
        public void DeathInCar()
        {
            gettingIntoOut = false;
            if (seated && !released)
                Release();
        }

        static bool Wanted(Vehicle k)
        {
            return k == Vehicle.Helicopter ? GameManager.helicFlying : k == Vehicle.Tank ? GameManager.tank : GameManager.driving;
        }

        void FindNear()
        {
            near = null;
            float best = float.MaxValue;
            Vehicle k;
            foreach (Collider c in Physics.OverlapSphere(transform.position, reach, ~0))
            {
                Transform root = c.transform.root;
                float d = (root.position - transform.position).sqrMagnitude;
                if (root != transform.root && d < best && Enterable(root, out k))
                {
                    best = d;
                    near = root;
                    nearKind = k;
                }
            }
        }

        /// <summary>
        /// The kind of vehicle at root, and whether the player can get into it.
        /// </summary>
        static bool Enterable(Transform root, out Vehicle k)
        {
            k = Vehicle.Tank;
            if (root.GetComponent<Tank>() != null)
                return true;
            k = Vehicle.Helicopter;
            HelicopterController heli = root.GetComponent<HelicopterController>();
            if (heli != null)
                return heli.health > 0;
            k = root.GetComponent<BikeComponents>() != null ? Vehicle.Bike : Vehicle.Car;
            AIVehicle aiv = root.GetComponent<AIVehicle>();
            return aiv != null && aiv.mHealth > 0 && (k == Vehicle.Bike || root.GetComponent<CarComponents>() != null);
        }

        static Transform Seat(Vehicle k, Transform v)
        {
            switch (k)
            {
                case Vehicle.Car: return v.GetComponent<CarComponents>().sitPoint[0];
                case Vehicle.Bike: return v.GetComponent<BikeComponents>().sitPoint;
                case Vehicle.Helicopter: return v.GetComponent<HelicopterController>().sitPoint;
                default: return v.GetComponent<Tank>().sitPoint;
            }
        }

        /// <summary>
        /// Where one gets out: the tank's exit point, else on the vehicle's left of the seat.
        /// </summary>
        Vector3 Beside()
        {
            Tank t = vehicle.GetComponent<Tank>();
            if (t != null && t.exitPoint != null)
                return t.exitPoint.position;
            Vector3 p = Seat(kind, vehicle).position - vehicle.right * 1.5f;
            p.y = vehicle.position.y;
            return p;
        }

        /// <summary>
        /// Seats a character (parented to the seat, collider off, body still) or, with no seat,
        /// stands it at pos.
        /// </summary>
        public static void Place(StatesManager s, Transform seat, Vector3 pos)
        {
            Transform t = s.transform;
            t.parent = seat;
            if (seat != null)
            {
                t.localPosition = Vector3.zero;
                t.localEulerAngles = Vector3.zero;
            }
            else
                t.position = pos;
            s.curState = seat != null ? CharState.car : CharState.normal;
            if (s.states.isDead)
                return;
            Collider c = s.GetComponent<Collider>();
            if (c != null)
                c.enabled = seat == null;
            Rigidbody r = s.GetComponent<Rigidbody>();
            if (r != null)
            {
                r.velocity = Vector3.zero;
                r.isKinematic = seat != null;
            }
        }

        void GetIn(Vehicle k, Transform v, bool fast)
        {
            vehicle = v;
            kind = k;
            seated = true;
            released = false;
            Transform seat = Seat(k, v);
            // An NPC in the seat is put out beside the vehicle and runs off.
            if (seat.childCount != 0)
            {
                StatesManager npc = seat.GetChild(0).GetComponent<StatesManager>();
                Place(npc, null, Beside());
                AIManager ai = npc.GetComponent<AIManager>();
                if (ai != null && !npc.states.isDead)
                    ai.Run();
            }
            Place(Player, seat, Vector3.zero);
            if (k <= Vehicle.Bike)
                v.GetComponent<AIVehicle>().vehicleStatus = VehicleStatus.Player;
            if (k == Vehicle.Helicopter)
                GameManager.helicFlying = true;
            else if (k == Vehicle.Tank)
                GameManager.tank = true;
            else
                GameManager.driving = true;
            if (fast)
                Switch(true);
            else
            {
                gettingIntoOut = true;
                timer = getInOutTime;
            }
        }

        /// <summary>
        /// Gives the vehicle back (no longer the player's, its controls and camera off) while the
        /// player may still sit in it.
        /// </summary>
        void Release()
        {
            released = true;
            GameManager.driving = GameManager.helicFlying = GameManager.tank = false;
            if (kind <= Vehicle.Bike)
                vehicle.GetComponent<AIVehicle>().vehicleStatus = VehicleStatus.AI;
            Switch(false);
        }

        void GetOut(bool fast)
        {
            Release();
            if (fast)
                Unseat();
            else
            {
                gettingIntoOut = true;
                timer = getInOutTime;
            }
        }

        void Unseat()
        {
            seated = false;
            Place(Player, null, vehicle != null ? Beside() : transform.position);
            if (vehicle != null)
            {
                transform.rotation = Quaternion.Euler(0f, vehicle.eulerAngles.y, 0f);
                GameManager.instance.playerCamera.LookAngle = vehicle.eulerAngles.y;
            }
            vehicle = null;
        }

        /// <summary>
        /// Swaps the on-foot UI and camera for the vehicle's (on) or back.
        /// </summary>
        void Switch(bool on)
        {
            GameManager gm = GameManager.instance;
            if (on)
            {
                gm.vehicleCamera.target = vehicle;
                if (kind <= Vehicle.Bike)
                    gm.TakeTargetVehicle();
            }
            gm.playerCamera.enabled = !on;
            gm.vehicleCamera.enabled = on;
            gm.TPS_UI.SetActive(!on);
            gm.Car_UI.SetActive(on && kind <= Vehicle.Bike);
            gm.Heli_UI.SetActive(on && kind == Vehicle.Helicopter);
            gm.Tank_UI.SetActive(on && kind == Vehicle.Tank);
            if (kind == Vehicle.Helicopter)
            {
                HelicopterController heli = vehicle.GetComponent<HelicopterController>();
                heli.aboard = on;
                if (on)
                    gm.TakeHeliCont(heli);
            }
            if (kind == Vehicle.Tank)
            {
                // Looked up once Tank_UI is on, in case the controller sits under it.
                if (tc == null)
                    tc = FindObjectOfType<TankController>();
                Tank t = vehicle.GetComponent<Tank>();
                t.DriveVehicle = on ? this : null;
                tc.TargetTank = on ? t : null;
            }
        }
    }
}
