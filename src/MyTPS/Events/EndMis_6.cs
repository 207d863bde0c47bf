/*
 * Turns off the guide arrow and resumes time when the dialogue ends; leaves Progress untouched.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/EndMis_6")]
    public class EndMis_6 : EventSystem
    {
        public override void Execute()
        {
            NavigationArrow.inst.RotateOnOff(null, false);
            Time.timeScale = 1;
        }
    }
}
