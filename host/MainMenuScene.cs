/*
 * Builds the main-menu scene from code: a canvas with two marker rects handed to MenuManager,
 * three menu buttons, and a settings panel whose controls are wired into SettingsMenu. Every
 * button's click marks it current, and the play button's click also loads scene 0.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using MyTPS;
using MyTPS.MainMenu;
using static Host.Kit;

namespace Host
{
    /// <summary>
    /// Scene 1, "MainMenu": the settings controls (SettingsMenu) and the menu buttons whose
    /// CurrentButton moves MenuManager's marker icons onto the pressed one; PlayButton then loads
    /// the game.
    /// </summary>
    public static class MainMenuScene
    {
        public static void Build()
        {
            Transform canvas = Panel("MenuCanvas", null).transform;
            MenuManager mm = Go("MenuManager").Add<MenuManager>();
            mm.tipsTarget = Ui<RectTransform>("TipsMarker", canvas);
            mm.itemsTarget = Ui<RectTransform>("ItemsMarker", canvas);
            foreach (string name in new[] { "PlayButton", "ShopButton", "SettingsButton" })
            {
                CurrentButton cb = Ui<CurrentButton>(name, canvas);
                Button b = cb.gameObject.Add<Button>();
                // Each lambda captures its own cb, since C# foreach gives a fresh loop variable on
                // every iteration.
                b.onClick.AddPersistent(() => cb.Current(true));
                if (name == "PlayButton")
                {
                    // Only the play button gets this second listener, which loads scene index 0.
                    b.onClick.AddPersistent(() => LoadingManager.LoadScene(0));
                }
            }
            Transform panel = Panel("SettingsPanel", canvas).transform;
            // The SettingsMenu object sits under the canvas, while its controls go under the
            // separate settings panel.
            SettingsMenu sm = Go("SettingsMenu", canvas).Add<SettingsMenu>();
            sm.mixer = new AudioMixer { name = "Mixer" };
            sm.graph = Drop("GraphDropdown", panel, sm.GraphLevel);
            sm.sens = Slide("SensSlider", panel, 0.001f, 0.1f, 0.01f, sm.TouchSensitivity);
            // The two volume sliders share the same -80 to 0 range.
            sm.music = Slide("MusicSlider", panel, -80, 0, -5, sm.MusicVolume);
            sm.SFX = Slide("SFXSlider", panel, -80, 0, -5, sm.SFXVolume);
            sm.vehTraf = Slide("VehTrafSlider", panel, 0, 20, 7, sm.TrafficVehicle);
            sm.humTraf = Slide("HumTrafSlider", panel, 0, 40, 20, sm.TrafficPeople);
            sm.rend = Slide("RendSlider", panel, 100, 1000, 500, sm.RenderDistance);
        }
    }
}
