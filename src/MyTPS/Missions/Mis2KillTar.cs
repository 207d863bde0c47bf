/*
 * Mission 2 target. It walks forward slowly for four seconds, then stands. It turns on the player
 * and shoots once the player comes close or hits it. Its death clears its minimap icon and the
 * navigation arrow and sets isDeadMis2.
 */
using System.Collections;
using UnityEngine;

namespace MyTPS.Missions
{
	public class Mis2KillTar : MonoBehaviour
	{
		private AIManager ai;

		private bool shoot;

		private void OnDestroy()
		{
			Minimap.inst.RemoveObject(transform);
		}

		private void Start()
		{
			ai = GetComponent<AIManager>();
			ai.states.inp.moveAmount = 0.3f;
			ai.states.inp.moveDirection = transform.forward;
			GetComponent<StatesManager>().deathEvent += OnDead;
			GetComponent<StatesManager>().hitEvent += Hit;
			StartCoroutine(Moving());
		}

		private void Update()
		{
			// The squared distance threshold of 36 means within 6 units. The shoot flag makes the
			// switch to shooting happen only once.
			if (!shoot && (GameManager.instance.player.position - transform.position).sqrMagnitude < 36f)
			{
				shoot = true;
				ai.target = GameManager.instance.player;
				ai.ChangeAIState(AIStates.shoot);
			}
		}

		/// <summary>
		/// Any hit, whatever the weapon id, starts the attack if it hasn't already started.
		/// </summary>
		public void Hit(int weapID)
		{
			if (!shoot)
			{
				shoot = true;
				ai.target = GameManager.instance.player;
				ai.ChangeAIState(AIStates.shoot);
			}
		}

		private void OnDead()
		{
			Minimap.inst.RemoveObject(transform);
			NavigationArrow.inst.RotateOnOff(null, false);
			Progress.inst.isDeadMis2 = true;
		}

		private IEnumerator Moving()
		{
			yield return new WaitForSeconds(4f);
			// A target that has already turned to shoot keeps shooting.
			if (!shoot)
				ai.ChangeAIState(AIStates.stay);
		}
	}
}
