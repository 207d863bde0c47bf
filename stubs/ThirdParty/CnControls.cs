// Stands in for the CN Controls touch-input package: virtual axes and buttons set by the host, and the on-screen joystick.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }

        /// <summary>True during the one frame after the button was pressed.</summary>
        public static bool GetButtonDown(string buttonName)
        {
            int f;
            return downFrame.TryGetValue(buttonName, out f) && f == Time.frameCount;
        }

        internal static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void Press(string buttonName)
        {
            if (held.Add(buttonName))
            {
                downFrame[buttonName] = Time.frameCount + 1;
            }
        }

        internal static void Release(string buttonName) { held.Remove(buttonName); }

        /// <summary>Zeroes every axis and releases every button (a fresh scene in tests).</summary>
        internal static void Clear()
        {
            axes.Clear();
            held.Clear();
            downFrame.Clear();
        }
    }

    /// <summary>On-screen joystick driving two virtual axes.</summary>
    public class SimpleJoystick : MonoBehaviour
    {
        internal string HorizontalAxisName = "Horizontal";
        internal string VerticalAxisName = "Vertical";

        /// <summary>Lets go of the stick: both of its axes return to 0.</summary>
        public void PointerUpWithoutEvent()
        {
            CnInputManager.SetAxis(HorizontalAxisName, 0f);
            CnInputManager.SetAxis(VerticalAxisName, 0f);
        }
    }
}
