using UnityEngine;
using UnityEngine.UI;

namespace MyTPS
{
    /// <summary>
    /// On a weapon button in mission 1: pressing it tells Progress that stage's weapon was taken.
    /// </summary>
    public class WaitTakeWeapon : MonoBehaviour
    {
        public TireWeapon weap;

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(Take);
        }

        void Take()
        {
            switch (weap)
            {
                case TireWeapon.pistol: Progress.inst.takePist = true; break;
                case TireWeapon.ak47: Progress.inst.takeAK = true; break;
                case TireWeapon.sniper: Progress.inst.takeSnip = true; break;
                case TireWeapon.vulkan: Progress.inst.takeVulk = true; break;
            }
        }
    }
}
