/*
 * One-time mission 8 ambush. It works like the mission 6 trigger, but each enemy uses a random
 * prefab from prefabTarg and a spawnPointsMis8 slot. Any object whose root is tagged Vehicle can
 * set it off, not only the player's.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mis8Trig : MonoBehaviour
{
	[System.Serializable]
	public class PointSettnigs
	{
		public float reactDistance;
		public int idPoint;
	}

	public List<PointSettnigs> enemies;

	public GameObject[] prefabTarg;

	public bool destr;

	// Destroy waits for the end of the frame; until then another collider of the same vehicle
	// must not set the ambush off again.
	private bool fired;

	private void OnTriggerEnter(Collider other)
	{
		if (!fired && (other.CompareTag("GG") || other.transform.root.CompareTag("Vehicle")))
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
				// The integer Random.Range excludes its upper bound, so any prefab can be picked.
				// prefabTarg must have at least one element.
				spawned = Instantiate(prefabTarg[Random.Range(0, prefabTarg.Length)], MyTPS.Progress.inst.spawnPointsMis8[enemy.idPoint].position, MyTPS.Progress.inst.spawnPointsMis8[enemy.idPoint].rotation, transform.parent);
				spawned.GetComponent<MyTPS.AIManager>().reactionDistance = enemy.reactDistance;
				spawned.GetComponent<MyTPS.AIManager>().InitMission(false, null);
				MyTPS.Minimap.inst.AddObject(spawned.transform, 0);
			}
			Destroy(gameObject);
		}
	}
}
