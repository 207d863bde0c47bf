/*
 * Mission 6 pickup. When an object whose root is tagged GG touches it, it plays its clip and shows
 * point 10 on the map and the arrow. It calls CreateAI.CreateObjects(true), spawns the mission
 * vehicle at vehPosMis6 into missionObjects, and then destroys itself, which also removes its
 * minimap icon.
 */
using UnityEngine;

namespace MyTPS.Missions
{
	public class Mis6Item : MonoBehaviour
	{
		public AudioClip clip;

		// Destroy waits for the end of the frame; until then another collider of the player must
		// not pick the item up again.
		private bool taken;

		private void OnDestroy()
		{
			Minimap.inst.RemoveObject(transform);
		}

		private void OnTriggerEnter(Collider other)
		{
			if (!taken && other.transform.root.CompareTag("GG"))
			{
				taken = true;
				GameManager.instance.points[10].SetActive(true);
				Minimap.inst.AddObject(GameManager.instance.points[10].transform, 1);
				AudioManager.inst.InstSource(clip, transform.position);
				CreateAI.inst.CreateObjects(true);
				Progress.inst.missionObjects.Add(Object.Instantiate(Progress.inst.veh_mis_0, Progress.inst.vehPosMis6.position, Progress.inst.vehPosMis6.rotation));
				NavigationArrow.inst.target = GameManager.instance.points[10].transform;
				Object.Destroy(gameObject);
			}
		}
	}
}
