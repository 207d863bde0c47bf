/*
 * Lets callers switch a limb's punch hit on or off by its index into limbs, and play the punch
 * sound through the parent StatesManager.
 */
using UnityEngine;

namespace MyTPS
{
	public class MeleeFight : MonoBehaviour
	{
		private StatesManager states;
		public PunchHit [] limbs;
		// Use this for initialization
		void Start()
		{
			states = GetComponentInParent<StatesManager>();
		}

		public void CheckForHit(int num)
		{
			limbs[num].HitTrue();
		}

		public void HitDis(int num)
		{
			limbs[num].HitFalse();
		}

		public void PlaySFX()
		{
			states.PunchSound();
		}
	}
}
