// Stands in for the EZ Camera Shake package: there is no rendered camera, so a shake is reported as a line.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        void Awake() { Instance = this; }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            Engine.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "Camera shake: magnitude {0}, roughness {1}, fade in {2} s, fade out {3} s", magnitude, roughness, fadeInTime, fadeOutTime));
        }
    }
}
