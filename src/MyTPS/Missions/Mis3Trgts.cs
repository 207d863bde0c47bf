/*
 * Mission 3 enemy that mission code drives. Moving walks it forward for three seconds, then it
 * stands. Agression sets it on the player with its weapon. Its minimap icon is removed on death
 * and again on destroy.
 */
using System.Collections;
using UnityEngine;

namespace MyTPS.Missions
{
	public class Mis3Trgts : MonoBehaviour
	{
		private AIManager ai;

		private void Start()
		{
			ai = GetComponent<AIManager>();
			GetComponent<StatesManager>().deathEvent += OnDead;
		}

		private void OnDestroy()
		{
			Minimap.inst.RemoveObject(transform);
		}

		private void OnDead()
		{
			Minimap.inst.RemoveObject(transform);
		}

		/// <summary>
		/// Uses ai, which is set in Start, so it must not be called before Start runs.
		/// </summary>
		public void Moving()
		{
			ai.states.inp.moveAmount = 0.3f;
			ai.states.inp.moveDirection = transform.forward;
			StartCoroutine(MovingIE());
		}

		private IEnumerator MovingIE()
		{
			yield return new WaitForSeconds(3f);
			ai.ChangeAIState(AIStates.stay);
		}

		public void Agression()
		{
			ai.fear = true;
			ai.target = GameManager.instance.player;
			ai.ChangeAIState(AIStates.shoot);
		}
	}
}
