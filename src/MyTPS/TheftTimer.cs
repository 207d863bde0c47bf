/*
 * Sells the vehicle the player delivered, then holds a 180-second cooldown before the next sale.
 * During the cooldown the sell trigger is off and the gate is shut. When the timer runs out,
 * Update's countdown lets the coroutine turn the trigger back on and hide the countdown display.
 */
using MyTPS;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
	public class TheftTimer : MonoBehaviour
	{
		public Animator door;

		public GameObject boxGate;

		public GameObject triggerGate;

		public GameObject canvas;

		public Transform playerPos;

		public Text textTimer;

		public float timer;

		private bool timerOn;

		public void SellCar(bool car, GameObject carObj)
		{
			StartCoroutine(SellCarIE(car, carObj));
		}

		/// <summary>
		/// Reports a score of 1 and unlocks an achievement when a SocialInstance exists, then
		/// clears all police stars. Under a black screen it takes the player out of the vehicle,
		/// moves them to playerPos and pays 1500 for a car or 750 otherwise. It then starts the
		/// cooldown, closes the door, pools the vehicle and saves.
		/// </summary>
		private IEnumerator SellCarIE(bool car, GameObject carObj)
		{
			if (SocialInstance.Instance)
			{
				SocialInstance.Instance.ReportScore("LEADERBOARD_ID_PLACEHOLDER", 1L);
			}
			if (SocialInstance.Instance)
			{
				SocialInstance.Instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
			}
			PoliceManager.inst.MinusStar(PoliceManager.inst.stars, false);
			PlayerManager.inst.BlackPanel(true);
			yield return new WaitForSeconds(1f);
			// The player leaves the vehicle before being teleported, and before the vehicle is
			// pooled a few lines below.
			Object.FindObjectOfType<DriveVehicle>().FastOut();
			GameManager.instance.TeleportPlayer(playerPos);
			PlayerManager.inst.TakeMoney(car ? 1500 : 750);
			StartCoroutine(Timer());
			DoorDown();
			triggerGate.SetActive(false);
			carObj.GetComponent<DestroyGameObject>().Pooling();
			PlayerManager.inst.Save(true);
			yield return new WaitForSeconds(0.2f);
			PlayerManager.inst.BlackPanel(false);
		}

		private IEnumerator Timer()
		{
			canvas.SetActive(true);
			timerOn = true;
			timer = 180f;
			while (timer > 0f)
			{
				yield return null;
			}
			timerOn = false;
			yield return new WaitForSeconds(0.01f);
			triggerGate.SetActive(true);
			timer = 0f;
			canvas.SetActive(false);
		}

		private void Update()
		{
			if (timerOn)
			{
				timer -= Time.deltaTime;
				// Same format as the mission timer: 180 shows "3:00" and 125.7 shows "2:05".
				textTimer.text = ((int)timer / 60).ToString() + ":" + (timer % 60f < 10f ? ("0" + ((int)(timer % 60f)).ToString()) : ((int)(timer % 60f)).ToString());
			}
		}

		/// <summary>
		/// The door's "up" animator bool and boxGate's active state always move in opposite
		/// directions.
		/// </summary>
		public void DoorUp()
		{
			door.SetBool("up", true);
			boxGate.SetActive(false);
		}

		public void DoorDown()
		{
			door.SetBool("up", false);
			boxGate.SetActive(true);
		}
	}
}
