/*
 * Starts a repeat mission chosen by the mis field set on this asset, by passing it to
 * RepeatMissionManager.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/End_D_2")]
    public class EndDialoge_2 : EventSystem
    {
        public RepeatMissions mis;

        public override void Execute()
        {
            // Only the two car-checkpoint missions are forwarded, matching the only two cases
            // StartMission runs. Any other value does nothing.
            switch (mis)
            {
                case RepeatMissions.CarPoints_1:
                    RepeatMissionManager.inst.StartMission(RepeatMissions.CarPoints_1);
                    break;
                case RepeatMissions.CarPoints_2:
                    RepeatMissionManager.inst.StartMission(RepeatMissions.CarPoints_2);
                    break;
                default:
                    break;
            }
        }
    }
}
