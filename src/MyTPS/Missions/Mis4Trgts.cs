/*
 * Mission 4 enemy that mission code can turn into a brawler (Puncher) or a gunman (Shooter).
 * Either way hides point 4 and adds a minimap icon once, guarded by map. Shooting spreads to the
 * targets held in missionObjects slots 1 and 2.
 */
using UnityEngine;

namespace MyTPS.Missions
{
	public class Mis4Trgts : MonoBehaviour
	{
		private AIManager aim;

		private bool shoot;

		private bool punch;

		private bool map;

		private void Start()
		{
			GetComponent<StatesManager>().hitEvent += Hit;
			aim = GetComponent<AIManager>();
			GetComponent<StatesManager>().deathEvent += OnDead;
			shoot = false;
			punch = false;
		}

		private void OnDead()
		{
			Minimap.inst.RemoveObject(transform);
		}

		/// <summary>
		/// Hits with weapon id 0 don't provoke it; any other id makes it shoot.
		/// </summary>
		public void Hit(int weapID)
		{
			if (weapID != 0)
			{
				Shooter();
			}
		}

		public void Puncher()
		{
			if (!punch)
			{
				GameManager.instance.points[4].SetActive(false);
				aim.target = GameManager.instance.player;
				aim.ChangeAIState(AIStates.fight);
				if (!map)
				{
					map = true;
					Minimap.inst.AddObject(transform, 0);
				}
				punch = true;
			}
		}

		/// <summary>
		/// shoot is set before the calls on the other targets, so their calls back into this object
		/// stop at once and don't loop.
		/// </summary>
		public void Shooter()
		{
			if (!shoot)
			{
				shoot = true;
				GameManager.instance.points[4].SetActive(false);
				aim.policeReaction = true;
				aim.target = GameManager.instance.player;
				aim.ChangeAIState(AIStates.shoot);
				if (!map)
				{
					map = true;
					Minimap.inst.AddObject(transform, 0);
				}
				if (Progress.inst.missionObjects[1])
				{
					Progress.inst.missionObjects[1].GetComponent<Mis4Trgts>().Shooter();
				}
				if (Progress.inst.missionObjects[2])
				{
					Progress.inst.missionObjects[2].GetComponent<Mis4Trgts>().Shooter();
				}
			}
		}
	}
}
