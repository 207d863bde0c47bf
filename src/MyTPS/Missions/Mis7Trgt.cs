/*
 * A group of mission 7 NPCs that react together. A hit on any of them calls Reaction on every
 * living Mis7Trgt in missionObjects, including itself. The main target (trgt) backs away. The
 * others aim at the player and fire their weapons directly from Update, reloading when empty. When
 * the main target dies, point 12 is shown with a marker and the arrow.
 */
using UnityEngine;

namespace MyTPS.Missions
{
	public class Mis7Trgt : MonoBehaviour
	{
		public bool trgt;

		private AIManager aim;

		private bool react;

		private bool shoot;

		private bool dead;

		private void Start()
		{
			GetComponent<StatesManager>().hitEvent += Hit;
			GetComponent<StatesManager>().deathEvent += OnDead;
			aim = GetComponent<AIManager>();
		}

		private void OnDead()
		{
			dead = true;
			Minimap.inst.RemoveObject(transform);
			if (trgt)
			{
				GameManager.instance.points[12].SetActive(true);
				Minimap.inst.AddObject(GameManager.instance.points[12].transform, 1);
				NavigationArrow.inst.RotateOnOff(GameManager.instance.points[12].transform, true);
			}
		}

		public void Hit(int w)
		{
			// Entries that have been destroyed compare equal to null under Unity's object
			// equality, so they are skipped.
			for (int i = 0; i < Progress.inst.missionObjects.Count; i++)
			{
				if (Progress.inst.missionObjects[i] != null && Progress.inst.missionObjects[i].GetComponent<Mis7Trgt>())
				{
					Progress.inst.missionObjects[i].GetComponent<Mis7Trgt>().Reaction();
				}
			}
		}

		public void Reaction()
		{
			// react makes each NPC respond only to the first hit in the group.
			if (!react)
			{
				react = true;
				if (trgt)
				{
					Moving(true);
				}
				else
				{
					aim.target = GameManager.instance.player;
					shoot = true;
				}
			}
		}

		/// <summary>
		/// back moves it backwards at 0.5, otherwise forwards at 0.2.
		/// </summary>
		public void Moving(bool back)
		{
			if (back)
			{
				aim.states.inp.moveAmount = 0.5f;
				aim.states.inp.moveDirection = -transform.forward;
			}
			else
			{
				aim.states.inp.moveAmount = 0.2f;
				aim.states.inp.moveDirection = transform.forward;
			}
		}

		private void Update()
		{
			if (!shoot || dead)
			{
				return;
			}
			aim.states.states.isAiming = true;
			// Real time since startup is used, so the fire interval doesn't change with the time
			// scale.
			float realtimeSinceStartup = Time.realtimeSinceStartup;
			RuntimeWeapon curWeapon = aim.states.curWeapon;
			if (curWeapon.curAmmo > 0)
			{
				// Shots are spaced at three times the weapon's fireRate, e.g. fireRate 0.2 allows
				// a shot only after more than 0.6 s. No shot is fired while interacting.
				if (realtimeSinceStartup - curWeapon.lastFired > curWeapon.w_actual.fireRate * 3f && !aim.states.states.isInteracting)
				{
					curWeapon.lastFired = realtimeSinceStartup;
					curWeapon.ShootWeapon();
					aim.states.a_hook.RecoilAnim();
				}
			}
			else
			{
				aim.states.Reload();
			}
		}
	}
}
