/*
 * Sets missionStop in Progress, deactivates map point 3 and resumes time when the dialogue ends.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/EndMis_3")]
    public class EndMis_3 : EventSystem
    {
        public override void Execute()
        {
            Progress.inst.missionStop = true;
            GameManager.instance.points[3].SetActive(false);
            Time.timeScale = 1;
        }
    }
}
