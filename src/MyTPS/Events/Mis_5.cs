/*
 * Resumes normal time and marks the checkpoints of mission 5 in Progress that this asset's flags
 * select.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/Mis_5")]
    public class Mis_5 : EventSystem
    {
        public bool point_1;
        public bool point_2;
        public bool point_3;

        public override void Execute()
        {
            Time.timeScale = 1;

            // Each flag only ever sets its Progress value to true. A cleared flag leaves the
            // earlier value in place, and one asset can mark several points at once.
            if (point_1)
            {
                Progress.inst.mis_5_point_1 = true;
            }
            if (point_2)
            {
                Progress.inst.mis_5_point_2 = true;
            }
            if (point_3)
            {
                Progress.inst.mis_5_point_3 = true;
            }
        }
    }
}
