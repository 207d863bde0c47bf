/*
 * Resumes normal time and sets pointMis3 in Progress, then removes map point 2 from the minimap,
 * turns off the guide arrow and deactivates the point.
 */
using UnityEngine;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/Mis_3")]
    public class Mis_3 : EventSystem
    {
        public override void Execute()
        {
            Time.timeScale = 1;
            Progress.inst.pointMis3 = true;
            Minimap.inst.RemoveObject(GameManager.instance.points[2].transform);
            NavigationArrow.inst.RotateOnOff(null, false);
            GameManager.instance.points[2].SetActive(false);
        }
    }
}
