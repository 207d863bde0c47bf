/*
 * Settings screen that loads stored preferences into its controls on Start and writes each change
 * back to PlayerPrefs as the controls call the public handlers. Volume and quality changes also
 * take effect at once through the AudioMixer and QualitySettings, while sensitivity, traffic and
 * render distance are only stored.
 */
using UnityEngine;
using MyTPS;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace MyTPS.MainMenu
{
    public class SettingsMenu : MonoBehaviour
    {
        public AudioMixer mixer;
        [Space(10)]
        public Dropdown graph;
        // Controls
        public Slider sens;
        // Audio
        public Slider music;
        public Slider SFX;
        // Video
        public Slider vehTraf;
        public Slider humTraf;
        public Slider rend;

        private void Start()
        {
            sens.value = PlayerPrefs.GetFloat("Sens", 0.01f);

            vehTraf.value = PlayerPrefs.GetInt("TrV", 7);
            humTraf.value = PlayerPrefs.GetInt("TrP", 20);
            rend.value = PlayerPrefs.GetFloat("Rend", 500);

            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Graph", 1), true);
            graph.value = PlayerPrefs.GetInt("Graph", 1);

            mixer.SetFloat("SFX", PlayerPrefs.GetFloat("SFX", -5));
            // The UI mixer parameter follows the SFX value, with no key of its own. Defaults when
            // nothing is stored: volumes -5, sensitivity 0.01, 7 vehicles, 20 people, render
            // distance 500, quality level 1.
            mixer.SetFloat("UI", PlayerPrefs.GetFloat("SFX", -5));
            SFX.value = PlayerPrefs.GetFloat("SFX", -5);
            mixer.SetFloat("Music", PlayerPrefs.GetFloat("Music", -5));
            music.value = PlayerPrefs.GetFloat("Music", -5);
        }

        public void GraphLevel(int value)
        {
            QualitySettings.SetQualityLevel(value, true);
            PlayerPrefs.SetInt("Graph", value);
        }

        public void RenderDistance(float f)
        {
            PlayerPrefs.SetFloat("Rend", f);
        }

        public void TrafficVehicle(float i)
        {
            // Slider floats are truncated when stored, e.g. 7.8 becomes 7.
            PlayerPrefs.SetInt("TrV", (int)i);
        }

        public void TrafficPeople(float i)
        {
            PlayerPrefs.SetInt("TrP", (int)i);
        }

        public void SFXVolume(float f)
        {
            PlayerPrefs.SetFloat("SFX", f);
            mixer.SetFloat("SFX", f);
            mixer.SetFloat("UI", f);
        }

        public void MusicVolume(float f)
        {
            mixer.SetFloat("Music", f);
            PlayerPrefs.SetFloat("Music", f);
        }

        public void TouchSensitivity(float f)
        {
            PlayerPrefs.SetFloat("Sens", f);
        }
    }
}
