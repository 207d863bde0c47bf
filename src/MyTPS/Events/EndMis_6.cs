/*
 * Turns off the guide arrow when the dialogue ends and leaves Progress untouched.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/EndMis_6")]
    public class EndMis_6 : EventSystem
    {
        public override void Something()
        {
            NavigationArrow.inst.RotateOnOff(null, false);
        }
    }
}
