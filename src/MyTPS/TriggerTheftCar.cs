/*
 * Calls tt.DoorUp when a vehicle driven by the player enters this trigger while no repeat or
 * regular mission is running. It calls tt.DoorDown once that same collider is still inside but its
 * vehicle is no longer player-driven.
 */
using UnityEngine;

namespace MyTPS
{
    public class TriggerTheftCar : MonoBehaviour
    {
        public TheftTimer tt;

        /// <summary>
        /// Remembered so that OnTriggerStay reacts only to the collider that raised the door.
        /// </summary>
        AIVehicle veh;
        Collider col;
        private void OnTriggerEnter(Collider other)
        {
            if (!RepeatMissionManager.inst.missionOn && !MissionController.inst.missionInProgress && other.transform.root.CompareTag("Vehicle") && other.transform.root.GetComponent<AIVehicle>() && other.transform.root.GetComponent<AIVehicle>().vehicleStatus == VehicleStatus.Player)
            {
                veh = other.transform.root.GetComponent<AIVehicle>();
                col = other;
                tt.DoorUp();
            }
        }
        private void OnTriggerStay(Collider other)
        {
            // col stays null until an entry is recorded, so this test fails for every collider
            // before then.
            if (other == col && veh.vehicleStatus != VehicleStatus.Player)
            {
                tt.DoorDown();
                veh = null;
                col = null;
            }
        }
    }
}
