/*
 * Mission 4 vehicle. The first time the player takes it, its minimap icon is replaced by point 5,
 * which is shown and becomes the arrow target. Destroying it removes its icon, and it kills the
 * player if their transform has no parent and the mission hasn't stopped.
 */
using UnityEngine;

namespace MyTPS.Missions
{
	public class Mis4Veh : MonoBehaviour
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
				Minimap.inst.RemoveObject(transform);
				GameManager.instance.points[5].SetActive(true);
				Minimap.inst.AddObject(GameManager.instance.points[5].transform, 1);
				NavigationArrow.inst.target = GameManager.instance.points[5].transform;
			}
		}
	}
}
