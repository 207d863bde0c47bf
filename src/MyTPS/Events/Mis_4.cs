/*
 * Resumes time and switches the targets in the Progress mission object list to punching or
 * shooting, as chosen by the punch flag set on this asset.
 */
using UnityEngine;
using MyTPS;
using MyTPS.Missions;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/Mis_4")]
    public class Mis_4 : EventSystem
    {
        public bool punch;
        //Диалог активации
        public override void Execute()
        {
            Time.timeScale = 1;
            // Starts from index 1, so element 0 is never switched. Every later element must carry
            // a Mis4Trgts component.
            for (int i = 1; i < Progress.inst.missionObjects.Count; i++)
            {
                if (punch)
                {
                    Progress.inst.missionObjects[i].GetComponent<Mis4Trgts>().Puncher();
                }
                else
                {
                    Progress.inst.missionObjects[i].GetComponent<Mis4Trgts>().Shooter();
                }
            }
        }
    }
}
