/*
 * Sets pointMis2 in Progress, then removes map point 1 from the minimap, turns off the guide arrow
 * and deactivates the point.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/Mis_2")]
    public class Mis_2 : EventSystem
    {
        public override void Execute()
        {
            Progress.inst.pointMis2 = true;
            Minimap.inst.RemoveObject(GameManager.instance.points[1].transform);
            NavigationArrow.inst.RotateOnOff(null, false);
            GameManager.instance.points[1].SetActive(false);
        }
    }
}
