/*
 * Sets missionStop in Progress, turns off the guide arrow and resumes time when the dialogue ends.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/EndMis_5")]
    public class EndMis_5 : EventSystem
    {
        public override void Execute()
        {
            Progress.inst.missionStop = true;
            NavigationArrow.inst.RotateOnOff(null, false);
            Time.timeScale = 1;
        }
    }
}
