/*
 * Kills the player through the player manager as soon as the dialogue ends.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/End_D_5")]
    public class EndDialoge_5 : EventSystem
    {
        public override void Execute()
        {
            PlayerManager.inst.Death();
        }
    }
}
