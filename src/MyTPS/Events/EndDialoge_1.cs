/*
 * Removes the minimap marker of the scene object named Mission_0_End, hides the guide arrow, sets
 * the player's save ID to 0, opens the help panel and resumes time.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/End_D_1")]
    public class EndDialoge_1 : EventSystem
    {
        public override void Execute()
        {
            GameObject m1 = GameObject.Find("Mission_0_End");
            Minimap.inst.RemoveObject(m1.transform);
            NavigationArrow.inst.RotateOnOff(null, false);
            PlayerManager.inst.saveID = 0;
            GameManager.instance.StartHelpPanel();
            Time.timeScale = 1;
        }
    }
}
