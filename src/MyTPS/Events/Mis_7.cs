/*
 * Sets mis_7_point in Progress when the activation dialogue ends.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/Mis_7")]
    public class Mis_7 : EventSystem
    {
        //Диалог активации
        public override void Execute()
        {
            Progress.inst.mis_7_point = true;
        }
    }
}
