/*
 * Mission 5 vehicle. The first time the player takes it, outVeh is hidden, point 6 is shown with a
 * marker and the arrow, and mis_5_inCar is set. Destroying it shows outVeh again and applies the
 * same death rule as the other mission vehicles.
 */
using UnityEngine;

namespace MyTPS.Missions
{
	public class Mis5Veh : MonoBehaviour
	{
		private bool remove;

		private AIVehicle aiv;

		private void Start()
		{
			remove = false;
			aiv = GetComponent<AIVehicle>();
		}

		private void OnDestroy()
		{
			Minimap.inst.RemoveObject(transform);
			GameManager.instance.outVeh.SetActive(true);
			if (GameManager.instance.player.parent == null && !Progress.inst.missionStop)
			{
				PlayerManager.inst.Death();
			}
		}

		private void Update()
		{
			if (!remove && aiv.vehicleStatus == VehicleStatus.Player)
			{
				remove = true;
				GameManager.instance.outVeh.SetActive(false);
				GameManager.instance.points[6].SetActive(true);
				Minimap.inst.AddObject(GameManager.instance.points[6].transform, 1);
				Progress.inst.mis_5_inCar = true;
				NavigationArrow.inst.target = GameManager.instance.points[6].transform;
			}
		}
	}
}
