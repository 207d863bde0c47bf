/*
 * Mission 3 vehicle. When the player takes it, the navigation arrow points to point 2, or to point
 * 3 after Change. If it is destroyed while the player's transform has no parent and the mission
 * hasn't stopped, the player dies.
 */
using UnityEngine;

namespace MyTPS.Missions
{
	public class Mis3Veh : MonoBehaviour
	{
		private AIVehicle aiv;

		public bool remove;

		public bool after;

		private void Start()
		{
			remove = false;
			aiv = GetComponent<AIVehicle>();
		}

		private void OnDestroy()
		{
			if (GameManager.instance.player.parent == null && !Progress.inst.missionStop)
			{
				PlayerManager.inst.Death();
			}
		}

		/// <summary>
		/// Clears remove so that the next time the player is in the vehicle, the arrow is
		/// retargeted to point 3.
		/// </summary>
		public void Change()
		{
			remove = false;
			after = true;
		}

		private void Update()
		{
			if (!remove && aiv.vehicleStatus == VehicleStatus.Player)
			{
				remove = true;
				if (!after)
				{
					NavigationArrow.inst.target = GameManager.instance.points[2].transform;
				}
				else
				{
					NavigationArrow.inst.target = GameManager.instance.points[3].transform;
				}
			}
		}
	}
}
