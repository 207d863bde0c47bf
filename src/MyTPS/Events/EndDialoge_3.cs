/*
 * Sets the time scale back to 1 when the dialogue ends, so scaled time runs again.
 */
using UnityEngine;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/End_D_3")]
    public class EndDialoge_3 : EventSystem
    {
        public override void Execute()
        {
            Time.timeScale = 1;
        }
    }
}
