/*
 * Checkpoint for the car repeat missions. When the vehicle the player is driving enters it, it
 * marks its pointID as reached in the flag array of its mission.
 */
using UnityEngine;

namespace MyTPS
{
	public class CarPoint : MonoBehaviour
	{
		public RepeatMissions mis;

		public int pointID;

		private void OnTriggerEnter(Collider other)
		{
			// The root must be tagged Vehicle, carry an AIVehicle and have Player status. Missions
			// other than the two car-point ones are ignored.
			if (other.transform.root.CompareTag("Vehicle") && other.transform.root.GetComponent<AIVehicle>() && other.transform.root.GetComponent<AIVehicle>().vehicleStatus == VehicleStatus.Player)
			{
				if (mis == RepeatMissions.CarPoints_1)
				{
					RepeatMissionManager.inst.mis_carpoints_1_points[pointID] = true;
				}
				else if (mis == RepeatMissions.CarPoints_2)
				{
					RepeatMissionManager.inst.mis_carpoints_2_points[pointID] = true;
				}
			}
		}
	}
}
