/*
 * One-time mission 6 ambush trigger. It fires for a GG-tagged collider or for the player's
 * vehicle. It can first clear the surrounding objects, then spawns each listed enemy at its spawn
 * point and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mis6Trig : MonoBehaviour
{
	/// <summary>
	/// One enemy to spawn: its prefab, its reaction distance, and idPoint, an index into
	/// Progress.spawnPointsMis6.
	/// </summary>
	[System.Serializable]
	public class PointSettnigs
	{
		public GameObject prefabTarg;
		public float reactDistance;
		public int idPoint;
	}

	public List<PointSettnigs> enemies;

	public bool destr;

	// Destroy waits for the end of the frame; until then another collider of the same vehicle
	// must not set the ambush off again.
	private bool fired;

	private void OnTriggerEnter(Collider other)
	{
		// Unlike Mis6Item, the GG tag is checked on the collider itself, not its root.
		if (!fired && (other.CompareTag("GG") || (other.transform.root.CompareTag("Vehicle") && other.transform.root.GetComponent<MyTPS.AIVehicle>().vehicleStatus == MyTPS.VehicleStatus.Player)))
		{
			fired = true;
			if (destr)
			{
				MyTPS.PlayerManager.inst.DestroingObjects(false);
				MyTPS.CreateAI.inst.CreateObjects(false);
			}
			GameObject spawned;
			foreach (PointSettnigs enemy in enemies)
			{
				// Enemies are parented to the trigger's parent, so they outlive the trigger once
				// it is destroyed.
				spawned = Instantiate(enemy.prefabTarg, MyTPS.Progress.inst.spawnPointsMis6[enemy.idPoint].position, MyTPS.Progress.inst.spawnPointsMis6[enemy.idPoint].rotation, transform.parent);
				spawned.GetComponent<MyTPS.AIManager>().reactionDistance = enemy.reactDistance;
				spawned.GetComponent<MyTPS.AIManager>().InitMission(false, null);
				MyTPS.Minimap.inst.AddObject(spawned.transform, 0);
			}
			Destroy(gameObject);
		}
	}
}
