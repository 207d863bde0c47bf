/*
 * Mission 5 enemy. Like the mission 3 one, but its walk lasts t seconds (default 2). Agression
 * also puts it on the minimap before it attacks the player. Its icon is removed on death and on
 * destroy.
 */
using System.Collections;
using UnityEngine;

namespace MyTPS.Missions
{
	public class Mis5Trgts : MonoBehaviour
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
		/// Walks forward at 0.3 for t seconds, then stands. It needs ai from Start.
		/// </summary>
		public void Moving(float t = 2f)
		{
			ai.states.inp.moveAmount = 0.3f;
			ai.states.inp.moveDirection = transform.forward;
			StartCoroutine(MovingIE(t));
		}

		private IEnumerator MovingIE(float t)
		{
			yield return new WaitForSeconds(t);
			ai.ChangeAIState(AIStates.stay);
		}

		public void Agression()
		{
			Minimap.inst.AddObject(transform, 0);
			ai.fear = true;
			ai.target = GameManager.instance.player;
			ai.ChangeAIState(AIStates.shoot);
		}
	}
}
