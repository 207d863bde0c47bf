/*
 * Reads CnControls input every frame and forwards fire, weapon switching, aim and movement to the
 * assigned tank. It does nothing while no tank is set or the game is paused.
 */
using UnityEngine;
using CnControls;

namespace MyTPS
{
	public class TankController : MonoBehaviour
    {
		[HideInInspector]
		public Tank TargetTank;

		// Update is called once per frame
		void Update()
		{
			if (TargetTank == null || Time.timeScale == 0) return;

			if (CnInputManager.GetButton("FireTank"))
			{
				FireWeapon();
			}
			// GetButtonDown is true only on the frame of the press, so holding the key switches
			// weapon once.
			if (CnInputManager.GetButtonDown("SwitchGunTank"))
			{
				SwitchGun();
			}

			var move = new Vector2(CnInputManager.GetAxis("TankHor"), CnInputManager.GetAxis("TankVer"));
			// Stick aim is scaled to a tenth before it reaches the turret.
			var aim = new Vector2(CnInputManager.GetAxis("TankHor2"), CnInputManager.GetAxis("TankVer2")) * .1f;

			TargetTank.Aim(aim);
			TargetTank.Move(move);
		}
		public void SwitchGun()
		{
			if (TargetTank == null) return;
			TargetTank.SwitchWeapon();
		}
		public void FireWeapon()
		{
			if (TargetTank == null) return;
			TargetTank.FireWeapon();
		}
	}
}
