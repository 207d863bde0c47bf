/*
 * Drives a cargo delivery. On enable it picks a random pickup area and a random drop-off area,
 * places the stop marker at a random point in the pickup area, and spawns a random cargo prefab at
 * the passenger point. OnBtnAction is pressed twice: first it hides the cargo and moves the marker
 * to the drop-off, then it unlocks an achievement, logs CARGO_COMPLETE and sends MissionComplete
 * with the straight-line pickup-to-drop distance to the parent. Deactivate destroys the spawned
 * cargo.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using UnityEngine;

namespace MyTPS
{
    public class MissionCargo : MonoBehaviour
    {
        public Transform containerCarGetPoints;
        public Transform containerCarSetPoints;
        public Transform passengerGetPoint;

        public GameObject stopPlace;
        public GameObject[] cargoPrefabs;

        /// <summary>
        /// False while heading to the pickup, true while carrying the cargo to the drop-off.
        /// </summary>
        bool cargoTaked;
        public GameObject cargo;

        VehicleControl playerCar;

        Transform carGetPoint;
        Transform carSetPoint;

        Vector3 carGetPos;
        Vector3 carSetPos;
        /// <summary>
        /// Straight-line distance between the chosen pickup and drop points, set in GetCarSetPos
        /// and sent with MissionComplete.
        /// </summary>
        public float distance;

        /// <summary>
        /// Filled from the containers' children on the first enable only; later enables reuse the
        /// same lists.
        /// </summary>
        List<Transform> carGetPoints = new List<Transform>();
        List<Transform> carSetPoints = new List<Transform>();

        private void OnEnable()
        {
            Reset();
        }

        void Reset()
        {
            cargoTaked = false;

            if (carGetPoints.Count == 0)
                foreach (Transform t in containerCarGetPoints)
                {
                    carGetPoints.Add(t);
                }

            if (carSetPoints.Count == 0)
                foreach (Transform t in containerCarSetPoints)
                {
                    carSetPoints.Add(t);
                }

            // GetCarGetPos must come first, because GetCarSetPos measures the distance from
            // carGetPos.
            GetCarGetPos();
            GetCarSetPos();
            InitCargo();
        }

        void InitCargo()
        {
            // Random.Range with ints excludes the upper bound, so any prefab can be picked; an
            // empty array fails on the index.
            cargo = Instantiate(cargoPrefabs[Random.Range(0, cargoPrefabs.Length)], Vector3.zero, Quaternion.identity);
            cargo.transform.position = MissionController.CheckGround(passengerGetPoint.position);

            cargo.transform.rotation = passengerGetPoint.rotation;
        }

        void GetCarGetPos()
        {
            carGetPoint = carGetPoints[Random.Range(0, carGetPoints.Count)];
            // Random X and Z within the bounds of the chosen area's collider, Y from the area's
            // transform, so each area child needs a Collider.
            carGetPos = new Vector3(Random.Range(carGetPoint.GetComponent<Collider>().bounds.min.x, carGetPoint.GetComponent<Collider>().bounds.max.x), carGetPoint.position.y, Random.Range(carGetPoint.GetComponent<Collider>().bounds.min.z, carGetPoint.GetComponent<Collider>().bounds.max.z));
            
            // The marker sits 1.3 units above the point CheckGround returns.
            stopPlace.transform.position = MissionController.CheckGround(carGetPos) + new Vector3(0, 1.3f, 0);
            stopPlace.transform.rotation = carGetPoint.rotation;
            stopPlace.SetActive(true);
        }

        void GetCarSetPos()
        {
            carSetPoint = carSetPoints[Random.Range(0, carSetPoints.Count)];
            carSetPos = new Vector3(Random.Range(carSetPoint.GetComponent<Collider>().bounds.min.x, carSetPoint.GetComponent<Collider>().bounds.max.x), carSetPoint.position.y, Random.Range(carSetPoint.GetComponent<Collider>().bounds.min.z, carSetPoint.GetComponent<Collider>().bounds.max.z));
            distance = (carSetPos - carGetPos).magnitude;
        }

        /// <summary>
        /// OnEnable runs before Start on first activation, so this spawns cargo only if none exists
        /// by then.
        /// </summary>
        void Start()
        {
            if (!cargo)
                InitCargo();
        }

        public void OnBtnAction()
        {
            if (!cargoTaked)
            {
                cargoTaked = true;

                stopPlace.transform.position = MissionController.CheckGround(carSetPos) + new Vector3(0, 1.3f, 0);
                stopPlace.transform.rotation = carSetPoint.rotation;
                stopPlace.SetActive(true);

                // The cargo is hidden rather than destroyed, and Deactivate destroys it later.
                cargo.SetActive(false);
            }
            else
            {
                cargoTaked = false;
                if (SocialInstance.Instance)
                {
                    SocialInstance.Instance.UnlockAchievement(
                        SocialInstance.Instance._achievement_cargo_mission_performed);
                }
                Analytics.CustomEvent(AnalyticsEvent.CARGO_COMPLETE);
                // With the default SendMessage options, Unity logs an error if no component on the
                // parent has a MissionComplete method.
                transform.parent.SendMessage("MissionComplete", distance);
            }
        }

        /// <summary>
        /// Destroys the cargo whether or not it was picked up, resets the carry flag and clears the
        /// reference.
        /// </summary>
        void Deactivate()
        {
            if (cargoTaked)
            {
                cargoTaked = false;
                Destroy(cargo);
            }
            else
            {
                Destroy(cargo);
            }

            cargo = null;
        }
    }
}
