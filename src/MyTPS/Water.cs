/*
 * Handles things that sink in this water trigger. A GG-tagged collider more than 1.5 units below
 * the water's origin takes ExplosionHit(999), and a vehicle gets HitVehicle(9999); both log
 * DEATH_FROM_WATER. If the player sits in a vehicle's first seat while gettingIntoOut is set,
 * FastOut runs first.
 */
using UnityEngine;
using UnityEngine.Analytics;

namespace MyTPS
{
    public class Water : MonoBehaviour
    {
        float t;

        private void OnTriggerStay(Collider other)
        {
            // Positive when the object is below the water's origin: water at y 10 and a player at
            // 8.2 gives 1.8, which passes the 1.5 test.
            float height = transform.position.y - other.transform.position.y;

            if (other.CompareTag("GG") && height > 1.5f)
            {
                other.GetComponent<StatesManager>().ExplosionHit(999, false, false);
                Analytics.CustomEvent(AnalyticsEvent.DEATH_FROM_WATER);
            }

            if (other.CompareTag("Vehicle"))
            {
                // A GG-tagged first child of sitPoint[0] means the player is in that seat.
                if (other.transform.root.GetComponent<CarComponents>() && other.transform.root.GetComponent<CarComponents>().sitPoint[0].childCount != 0 && other.transform.root.GetComponent<CarComponents>().sitPoint[0].GetChild(0).CompareTag("GG") && PlayerManager.inst.player.GetComponent<DriveVehicle>().gettingIntoOut)
                    PlayerManager.inst.player.GetComponent<DriveVehicle>().FastOut();
                if (other.transform.root.GetComponent<VehicleHit>())
                {
                    other.transform.root.GetComponent<VehicleHit>().HitVehicle(9999, null, false);
                    // This runs on every physics step the vehicle stays in the trigger, so both
                    // the hit and the event can repeat.
                    Analytics.CustomEvent(AnalyticsEvent.DEATH_FROM_WATER);
                }
            }
        }
    }
}
