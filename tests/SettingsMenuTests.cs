using System;
using MyTPS;
using MyTPS.MainMenu;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

/// <summary>Jobs 22, 23 and 24: the in-game settings, the pause and map menu, the main menu.</summary>
public class SettingsMenuTests
{
    static float Mixer(string p)
    {
        Get<Settings>("GameManager").mixer.GetFloat(p, out float v);
        return v;
    }

    static void Choose(int graph, int rend, int veh, int hum)
    {
        Do("set GraphDropdown Dropdown value " + graph);
        Do("set RendSlider Slider value " + rend);
        Do("set VehTrafSlider Slider value " + veh);
        Do("set HumTrafSlider Slider value " + hum);
    }

    /// <summary>Job 22: values chosen in the panel apply only on save: quality and city shadows, culling but "Back", traffic; all saved.</summary>
    [Fact]
    public void SaveAppliesAndSavesTheChosenSettings()
    {
        Play.Start(seconds: 1, prefs: Played);
        Do("tap MapButton");
        Do("tap SettingsButton");
        Choose(3, 800, 12, 30);
        Assert.Equal(7, GameManager.instance.maxVehicles);
        Do("tap SaveSettings");

        Assert.False(Go("SettingsPanel").activeSelf);
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal(ShadowCastingMode.On, Get<MeshRenderer>("Building_2").shadowCastingMode);
        Assert.Equal(new[] { 800f, 800f, 3000f }, Array.ConvertAll(Get<UmbraEvolution.PerLayerCulling>("MainCamera").layerCullInfos, l => l.cullDistance));
        Assert.Equal((12, 30), (GameManager.instance.maxVehicles, GameManager.instance.maxHumans));
        Assert.Equal((3, 800f, 12, 30), (PlayerPrefs.GetInt("Graph"), PlayerPrefs.GetFloat("Rend", 0), PlayerPrefs.GetInt("TrV"), PlayerPrefs.GetInt("TrP")));
    }

    /// <summary>Cancel puts the controls back as they were at open and applies nothing; a later save at low quality turns city shadows off.</summary>
    [Fact]
    public void CancelRestoresTheControlsAndLowQualitySaveDropsShadows()
    {
        Play.Start(seconds: 1, prefs: () => { Played(); PlayerPrefs.SetInt("Graph", 3); PlayerPrefs.SetInt("TrV", 4); });
        Do("tap MapButton");
        Do("tap SettingsButton");
        Choose(0, 900, 15, 35);
        Do("tap CancelSettings");
        Assert.Equal((3, 500f, 4f, 20f), (Get<UnityEngine.UI.Dropdown>("GraphDropdown").value, Get<UnityEngine.UI.Slider>("RendSlider").value,
            Get<UnityEngine.UI.Slider>("VehTrafSlider").value, Get<UnityEngine.UI.Slider>("HumTrafSlider").value));
        Assert.Equal(4, GameManager.instance.maxVehicles);
        Assert.Equal(500f, Get<UmbraEvolution.PerLayerCulling>("MainCamera").layerCullInfos[0].cullDistance);
        Assert.Equal(4, PlayerPrefs.GetInt("TrV"));

        Do("tap SettingsButton");
        Do("set GraphDropdown Dropdown value 1");
        Do("tap SaveSettings");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(ShadowCastingMode.Off, Get<MeshRenderer>("Building_0").shadowCastingMode);
    }

    /// <summary>Sensitivity, music and the UI volume apply and save at once, cancel or not; game SFX stays muted until the menu closes.</summary>
    [Fact]
    public void SensitivityAndVolumesApplyAtOnceAndSfxWaitsForResume()
    {
        Play.Start(seconds: 1, prefs: Played);
        Do("tap MapButton");
        Do("tap SettingsButton");
        Do("set SensSlider Slider value 0.05");
        Do("set SFXSlider Slider value -20");
        Do("set MusicSlider Slider value -30");
        Do("tap CancelSettings");
        Assert.Equal(0.05f, Get<CameraHandler>("CameraRig").rotateSpeed);
        Assert.Equal((-20f, -80f, -30f), (Mixer("UI"), Mixer("SFX"), Mixer("Music")));
        Assert.Equal((0.05f, -20f, -30f), (PlayerPrefs.GetFloat("Sens", 0), PlayerPrefs.GetFloat("SFX", 0), PlayerPrefs.GetFloat("Music", 0)));
        Do("tap ResumeButton");
        Assert.Equal(-20f, Mixer("SFX"));
    }

    /// <summary>Job 23: the menu pauses, mutes SFX, renders the big map once; no video; exit dialog; resume; Main Menu loads scene 1.</summary>
    [Fact]
    public void MapMenuPausesAndItsButtonsWork()
    {
        Play.Start(seconds: 1, prefs: Played);
        float t = 0;
        string log = Log(() =>
        {
            Do("tap MapButton");
            t = Time.time;
            Wait(1);
            Do("tap FreeMoneyButton");
            Wait(0.1f);
            Do("tap CloseFreeButton");
            Do("tap AchievementsButton");
        });
        Assert.Equal(1, log.Split("BigMapCamera rendered").Length - 1);
        Assert.Contains("Social: show achievements", log);
        Assert.Equal((0f, t), (Time.timeScale, Time.time));
        Assert.Equal(-80f, Mixer("SFX"));
        Assert.True(Go("ShopButton").activeSelf && !Go("RefuseButton").activeSelf);
        Assert.Equal("No video. Try again later.", Text("ADText"));
        Assert.False(Go("WatchButton").activeSelf || Go("PanelADFree").activeSelf);
        Do("tap ExitButton");
        Assert.Equal("Exit", Text("ExitText"));
        Assert.True(Go("ExitYes").activeSelf && !Go("MenuYes").activeSelf);
        Do("tap ExitNo");
        Do("tap ResumeButton");
        Assert.Equal((1f, -5f), (Time.timeScale, Mixer("SFX")));
        Assert.False(Go("MenuPanel").activeSelf);

        Do("tap MapButton");
        Do("tap MainMenuButton");
        Assert.Equal("Main Menu", Text("ExitText"));
        Do("tap MenuYes");
        Wait(0.1f);
        Assert.Equal(("MainMenu", 1f), (SceneManager.Current, Time.timeScale));
    }

    /// <summary>Wanted or on a repeat mission: no shop, a refuse button; the free-money panel opened in play pauses and its close resumes.</summary>
    [Fact]
    public void MenuButtonsFollowTheStateAndFreeMoneyOutsideTheMenuResumes()
    {
        Play.Start(seconds: 1, prefs: Played);
        PoliceManager.inst.stars = 1;
        RepeatMissionManager.inst.currentMission = RepeatMissions.CarPoints_1;
        RepeatMissionManager.inst.missionOn = true;
        Wait(0.1f);
        Assert.False(Go("ShopIcon").activeSelf);
        Do("tap MapButton");
        Assert.True(!Go("ShopButton").activeSelf && Go("RefuseButton").activeSelf);
        Do("tap ResumeButton");

        Do("call GameMenu GameMenu CheckVideo");
        Wait(0.1f);
        Assert.True(Go("PanelADFree").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Do("tap CloseFreeButton");
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>Job 24: the main menu loads the saved settings into its controls, saves each change, moves the marker to the pressed button; Play loads the game.</summary>
    [Fact]
    public void MainMenuLoadsAndSavesSettingsAndMovesTheMarker()
    {
        Play.Start("MainMenu", 0.5f, () => { PlayerPrefs.SetInt("Graph", 2); PlayerPrefs.SetFloat("Rend", 800); PlayerPrefs.SetFloat("SFX", -20); });
        Assert.Equal((2, 800f, -20f), (Get<UnityEngine.UI.Dropdown>("GraphDropdown").value, Get<UnityEngine.UI.Slider>("RendSlider").value, Get<UnityEngine.UI.Slider>("SFXSlider").value));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Get<SettingsMenu>("SettingsMenu").mixer.GetFloat("UI", out float ui);
        Assert.Equal(-20f, ui);
        Do("set GraphDropdown Dropdown value 0");
        Do("set HumTrafSlider Slider value 33");
        Do("set SensSlider Slider value 0.02");
        Assert.Equal((0, 33, 0.02f), (PlayerPrefs.GetInt("Graph"), PlayerPrefs.GetInt("TrP"), PlayerPrefs.GetFloat("Sens", 0)));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Do("tap ShopButton");
        Assert.Equal(Go("ShopButton").transform, Go("TipsMarker").transform.parent);
        Do("tap PlayButton");
        Wait(0.1f);
        Assert.Equal("Game", SceneManager.Current);
    }
}
