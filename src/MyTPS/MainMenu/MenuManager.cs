using UnityEngine;

namespace MyTPS.MainMenu
{
    /// <summary>
    /// Main-menu scene manager: moves the menu's marker icons onto the pressed button.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        public static MenuManager inst;

        // Object touch indicator
        public RectTransform tipsTarget;
        public RectTransform itemsTarget;

        void Awake()
        {
            inst = this;
        }

        void OnDestroy()
        {
            inst = null;
        }

        // Set Icon from canvas, as GameManager.CurrentIcon does in the game scene
        public void CurrentIcon(bool tips, Transform tr)
        {
            RectTransform icon = tips ? tipsTarget : itemsTarget;
            // Re-parents the marker and zeroes its offsets, so it stretches over the target's rect.
            icon.transform.parent = tr;
            icon.offsetMax = Vector2.zero;
            icon.offsetMin = Vector2.zero;
            icon.localScale = Vector3.one;
        }
    }
}
