/*
 * Equips the player's runtime weapon at index 0, then reinitialises the weapon animation component
 * and the player manager, in that order.
 */
using UnityEngine;
using MyTPS;

namespace MyTPS.Events
{
    [CreateAssetMenu(menuName = "Mission/DialogeEvents/End_D_4")]
    public class EndDialoge_4 : EventSystem
    {
        public override void Execute()
        {
            PlayerManager.inst.player.EquipRuntimeWeapon(0);
            FindObjectOfType<AnimationWeapon>().ReInit();
            PlayerManager.inst.Init(false);
        }
    }
}
