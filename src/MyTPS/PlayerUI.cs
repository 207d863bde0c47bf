/*
 * Serializable records for PlayerManager: UIWeapon links a weapon ID to its HUD object, stored
 * ammo and ownership; Sprint groups the stamina canvas, slider and sprint flag.
 */
using UnityEngine;
using UnityEngine.UI;
using CnControls;

namespace MyTPS
{
    [System.Serializable]
    public class UIWeapon
    {
        public GameObject weapUI;
        public int ID;
        public int ammo;
        public bool have;
    }

    [System.Serializable]
    public class Sprint
    {
        public CanvasGroup canvasSp;
        public Slider sliderSp;
        public bool canSp = true;
    }
}
