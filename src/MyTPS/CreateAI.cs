using System.Collections.Generic;
using UnityEngine;

namespace MyTPS
{
    /// <summary>
    /// Keeps the street alive around the player from PoolerForAI: walkers up to
    /// GameManager.maxHumans, traffic with drivers up to maxVehicles and, while there are stars,
    /// police units by the wanted level. The live counts are GameManager.currentHumans /
    /// currentVehicles and PoliceManager.curPolice / curPoliceCars; DestroyGameObject lowers them.
    /// </summary>
    public class CreateAI : MonoBehaviour
    {
        public static CreateAI inst;
        public bool createVehicles = true;
        public bool createPolice = true;
        public float spawnRadius = 50f; // spawn points lie on a ring this far from the player
        public float spawnDelay = 1f; // at most one spawn a kind this often
        bool createHumans = true;
        float timer;
        // The ring: eight directions around the player.
        static readonly Vector3[] ring =
        {
            new Vector3(1, 0, 0), new Vector3(0.7f, 0, 0.7f), new Vector3(0, 0, 1), new Vector3(-0.7f, 0, 0.7f),
            new Vector3(-1, 0, 0), new Vector3(-0.7f, 0, -0.7f), new Vector3(0, 0, -1), new Vector3(0.7f, 0, -0.7f)
        };

        void Awake()
        {
            inst = this;
        }

        void Update()
        {
            GameManager gm = GameManager.instance;
            PoliceManager pm = PoliceManager.inst;
            timer -= Time.deltaTime;
            if (timer > 0 || gm == null || !gm.player)
                return;
            timer = spawnDelay;

            if (createHumans && gm.currentHumans < gm.maxHumans && Human(PoolObjs.humans, null))
                gm.currentHumans++;
            if (createVehicles && gm.currentVehicles < gm.maxVehicles && Vehicle(PoolObjs.vehicles, PoolObjs.humans, null))
                gm.currentVehicles++;
            if (!createPolice || pm.stars == 0)
                return;
            // 1-2 stars police, 3-4 SWAT, 5 soldiers: two officers a star, a car every two stars.
            int level = pm.stars < 3 ? 0 : pm.stars < 5 ? 1 : 2;
            if (pm.curPolice < pm.stars * 2 && Human(PoolObjs.polices + level, gm.player))
                pm.curPolice++;
            if (pm.curPoliceCars < (pm.stars + 1) / 2 && Vehicle(PoolObjs.polVeh + level, PoolObjs.polices + level, gm.player))
                pm.curPoliceCars++;
        }

        /// <summary>
        /// false: stops spawning and returns everything spawned to the pools (the car the player
        /// drives stays); true: spawning goes on.
        /// </summary>
        public void CreateObjects(bool on)
        {
            createHumans = on;
            createVehicles = on;
            createPolice = on;
            timer = 0;
            if (on)
                return;
            PoolerForAI p = PoolerForAI.instance;
            // People first, so each leaves its seat before its car goes back.
            for (PoolObjs kind = PoolObjs.humans; kind <= PoolObjs.soldVeh; kind++)
                if (kind != PoolObjs.vehicles)
                    Clear(p, kind);
            Clear(p, PoolObjs.vehicles);
            GameManager.instance.currentHumans = p.Taken(PoolObjs.humans).Count;
            GameManager.instance.currentVehicles = p.Taken(PoolObjs.vehicles).Count;
            PoliceManager.inst.curPolice = p.Taken(PoolObjs.polices).Count + p.Taken(PoolObjs.swats).Count + p.Taken(PoolObjs.soldiers).Count;
            PoliceManager.inst.curPoliceCars = p.Taken(PoolObjs.polVeh).Count + p.Taken(PoolObjs.swatVeh).Count + p.Taken(PoolObjs.soldVeh).Count;
        }

        void Clear(PoolerForAI p, PoolObjs kind)
        {
            foreach (GameObject go in new List<GameObject>(p.Taken(kind)))
            {
                AIVehicle v = go.transform.root.GetComponent<AIVehicle>();
                if (!v || v.vehicleStatus != VehicleStatus.Player)
                    p.ReturnInPool(kind, go);
            }
        }

        /// <summary>
        /// A walker far away is moved to a fresh spawn point; one in a car travels with the car.
        /// </summary>
        public void ChangeHumanTransorm(Transform t)
        {
            if (t.GetComponent<StatesManager>().curState == CharState.car)
                return;
            Vector3 dir;
            t.position = SpawnPoint(out dir);
            t.rotation = Quaternion.LookRotation(-dir);
        }

        public void ChangeVehicleTransform(Transform t)
        {
            Vector3 dir;
            t.position = SpawnPoint(out dir);
            t.rotation = Quaternion.LookRotation(new Vector3(-dir.z, 0, dir.x));
        }

        /// <summary>
        /// A point on the ring around the player, on the ground below it when there is one.
        /// </summary>
        Vector3 SpawnPoint(out Vector3 dir)
        {
            dir = ring[Random.Range(0, ring.Length)];
            Vector3 p = GameManager.instance.player.position + dir * spawnRadius;
            p += new Vector3(Random.Range(-5f, 5f), 0, Random.Range(-5f, 5f));
            return MissionController.CheckGround(p);
        }

        /// <summary>
        /// Spawns one person of the kind; police kinds go after `attack`.
        /// </summary>
        bool Human(PoolObjs kind, Transform attack)
        {
            Vector3 dir;
            Vector3 p = SpawnPoint(out dir);
            return Person(kind, p, Quaternion.LookRotation(-dir), attack) != null;
        }

        AIManager Person(PoolObjs kind, Vector3 position, Quaternion rotation, Transform attack)
        {
            GameObject go = PoolerForAI.instance.TakeFromPool(kind, position, rotation);
            if (go == null)
                return null;
            AIManager ai = go.GetComponent<AIManager>();
            ai.policeAI = kind != PoolObjs.humans;
            ai.hashPolice = ai.policeAI ? kind - PoolObjs.polices + 1 : 0;
            ai.InitMission(false, attack);
            return ai;
        }

        /// <summary>
        /// Spawns one vehicle of the kind facing along the ring (police toward the player), with a
        /// driver of driverKind in its first seat when one is free; the driver is counted here.
        /// </summary>
        bool Vehicle(PoolObjs kind, PoolObjs driverKind, Transform attack)
        {
            Vector3 dir;
            Vector3 p = SpawnPoint(out dir);
            Quaternion rot = Quaternion.LookRotation(attack ? -dir : new Vector3(-dir.z, 0, dir.x));
            GameObject car = PoolerForAI.instance.TakeFromPool(kind, p, rot);
            if (car == null)
                return false;
            AIVehicle v = car.GetComponent<AIVehicle>();
            v.policeAI = kind != PoolObjs.vehicles;
            v.hashPolVehicle = v.policeAI ? kind - PoolObjs.polVeh + 1 : 0;
            v.notPol = false;
            v.react = false;
            v.mHealth = v.health;

            Transform seat = v.DriverSeat();
            if (seat == null || seat.childCount != 0)
                return true;
            AIManager ai = Person(driverKind, seat.position, seat.rotation, attack);
            if (ai == null)
                return true;
            if (ai.policeAI)
                PoliceManager.inst.curPolice++;
            else
                GameManager.instance.currentHumans++;
            DriveVehicle.Place(ai.states, seat, Vector3.zero);
            return true;
        }
    }
}
