/*
 * Handles one repeat mission's cooldown. When a mission is started, the mission object is shown
 * and a 120-second lockout begins, during which it can't be taken again. Update counts the time
 * down while the coroutine waits.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
	public class MissionTimer : MonoBehaviour
	{
		public RepeatMissions missionName;

		public GameObject mission;

		public GameObject canvas;

		public Text textTimer;

		public float timer;

		private bool timerOn;

		public void OnMission(RepeatMissions mis)
		{
			Minimap.inst.AddObject(mission.transform, 1);
			mission.GetComponent<Mission>().InitTrig();
			mission.SetActive(true);
			// Same mission: start a fresh 120 s cooldown. Other mission with the cooldown over:
			// unlock it and hide the countdown. Otherwise resume the remaining cooldown.
			if (missionName == mis)
			{
				timer = 120f;
				StartCoroutine(Timer());
			}
			else if (timer <= 0f)
			{
				mission.GetComponent<Mission>().cantTake = false;
				canvas.SetActive(false);
			}
			else
			{
				StartCoroutine(Timer());
			}
		}

		private IEnumerator Timer()
		{
			canvas.SetActive(true);
			mission.GetComponent<Mission>().cantTake = true;
			timerOn = true;
			while (timer > 0f)
			{
				yield return null;
			}
			timerOn = false;
			yield return new WaitForSeconds(0.01f);
			timer = 0f;
			canvas.SetActive(false);
			mission.GetComponent<Mission>().cantTake = false;
		}

		private void Update()
		{
			if (timerOn)
			{
				timer -= Time.deltaTime;
				// Minutes and seconds from the remaining time, with seconds padded to two digits,
				// e.g. 65.3 gives "1:05" and 130.9 gives "2:10".
				textTimer.text = ((int)timer / 60).ToString() + ":" + (timer % 60f < 10f ? ("0" + ((int)(timer % 60f)).ToString()) : ((int)(timer % 60f)).ToString());
			}
		}
	}
}
