using System;
using System.Collections.Generic;
using MyTPS;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Jobs 25 to 28: audio, messages and screen effects, scenery and UI motion, analytics parameters.</summary>
public class PresentationTests
{
    static AudioSource Src(string name) => Get<AudioSource>(name);

    /// <summary>Job 25: the next track when one ends, menu music fading in and out, clicks, a one-shot sound removed after its length.</summary>
    [Fact]
    public void MusicMovesOnAndMenuMusicFadesInAndSoundsPlay()
    {
        Play.Start(seconds: 1, prefs: Played);
        Assert.Equal(("Track_1", true, 1), (Src("Music").clip.name, Src("Music").isPlaying, PlayerPrefs.GetInt("Mus", 0)));
        Wait(90);
        Assert.Equal(("Track_2", 2), (Src("Music").clip.name, PlayerPrefs.GetInt("Mus", 0)));

        Do("tap MapButton");
        Assert.Equal("Click", Src("ActionSource").lastOneShot.name);
        Assert.True(Src("MenuMusic").isPlaying && !Src("Music").isPlaying);
        Assert.True(Src("MenuMusic").volume < 0.1f);
        Wait(70);
        Assert.Equal((1f, "Track_2"), (Src("MenuMusic").volume, Src("Music").clip.name));
        Do("tap ResumeButton");
        Assert.True(Src("Music").isPlaying && !Src("MenuMusic").isPlaying);

        Do("tap WeaponMenu");
        Do("tap Weap_Fists");
        Assert.Equal("WeaponClick", Src("ActionSource").lastOneShot.name);
        Do("move Player 4,0,15");
        Wait(0.1f);
        Assert.Equal(new Vector3(4, 0, 15), Go("OneShotSource(Clone)").transform.position);
        Assert.Equal("Pickup", Src("OneShotSource(Clone)").clip.name);
        Wait(0.5f);
        Assert.Null(Go("OneShotSource(Clone)"));
    }

    /// <summary>The remembered track moves on by one at start and wraps past the last.</summary>
    [Fact]
    public void RememberedLastTrackWrapsToTheFirst()
    {
        Play.Start(seconds: 0.5f, prefs: () => { Played(); PlayerPrefs.SetInt("Mus", 2); });
        Assert.Equal(("Track_0", 0), (Src("Music").clip.name, PlayerPrefs.GetInt("Mus", 9)));
    }

    /// <summary>Job 26: a message, big text for 3 s, a black-screen teleport, the arrow's distance, the mission briefing.</summary>
    [Fact]
    public void MessagesAndScreenEffectsShow()
    {
        Play.Start(seconds: 1, prefs: Played);
        Do("call PlayerManager PlayerManager TextMessage 2 Hello");
        Do("call PlayerManager PlayerManager MassiveText Wasted");
        Wait(0.1f);
        Assert.Equal(("Hello", "Down", "Wasted"), (Text("Message"), Get<Animator>("Message").CurrentState, Text("MassiveText")));
        Wait(2.7f);
        Assert.False(Go("Message").activeSelf);
        Assert.True(Go("MassiveText").activeSelf);
        Wait(0.3f);
        Assert.False(Go("MassiveText").activeSelf);

        Do("call PlayerManager PlayerManager BlackScreenTransform Resp_1");
        Wait(0.3f);
        Assert.InRange(Get<UnityEngine.UI.Image>("BlackPanel").color.a, 0.3f, 0.99f);
        Wait(1.5f);
        Assert.Equal(Go("Resp_1").transform.position, Go("Player").transform.position);
        Assert.False(Go("BlackPanel").activeSelf);

        Do("call NavigationArrow NavigationArrow RotateOnOff Resp_1 true");
        Do("move Player 100,0,0");
        Wait(0.5f);
        Assert.Equal("50 m", Text("NavMeter"));
        Do("set Progress Progress currentMission 8");
        Do("tap MissionButton");
        Assert.Equal(("Mission #9", "    - Tear Andy out of Thomas's hands."), (Text("MissionTitle"), Text("MissionText")));
    }

    /// <summary>While a message shows another is dropped; a stopping one waits for the old one to go up, then shows.</summary>
    [Fact]
    public void OneMessageAtATimeAndAStoppingOneReplacesIt()
    {
        Play.Start(seconds: 1, prefs: Played);
        Do("call PlayerManager PlayerManager TextMessage 3 Hello");
        Wait(0.1f);
        Do("call PlayerManager PlayerManager TextMessage 3 Dropped false");
        Wait(0.1f);
        Assert.Equal("Hello", Text("Message"));
        Do("call PlayerManager PlayerManager TextMessage 3 Stopper true");
        Wait(0.3f);
        Assert.Equal(("Hello", "Up"), (Text("Message"), Get<Animator>("Message").CurrentState));
        Wait(0.4f);
        Assert.Equal(("Stopper", "Down"), (Text("Message"), Get<Animator>("Message").CurrentState));
        Wait(3.6f);
        Assert.False(Go("Message").activeSelf);
    }

    /// <summary>Job 27: the arrow bobs, the map button pulses with its spark, pickups turn, things fly, the help panel hides, trash colliders are off, the final text types out.</summary>
    [Fact]
    public void SceneryAndUiMove()
    {
        Play.Start(seconds: 0.5f, prefs: Played);
        Assert.False(Get<MeshCollider>("TrashBag").enabled);
        Do("active HelpPanel true");
        float spin = Go("Item_Health").transform.eulerAngles.y, top = 0, low = 99, big = 0, small = 9, spark = Get<RectTransform>("Spark").localPosition.x;
        for (int i = 0; i < 300; i++)
        {
            Wait(1 / 30f);
            float y = Get<RectTransform>("HelpArrow").localPosition.y, s = Get<RectTransform>("MapButton").localScale.x;
            top = Math.Max(top, y);
            low = top > 19 ? Math.Min(low, y) : low;
            (big, small) = (Math.Max(big, s), i > 60 ? Math.Min(small, s) : small);
            if (i == 170)
            {
                Assert.True(Go("HelpPanel").activeSelf);
            }
        }
        Assert.True(top > 19 && low < 1.5f, top + " " + low);
        Assert.True(big > 1.15f && small < 1.01f, big + " " + small);
        Assert.NotEqual(spark, Get<RectTransform>("Spark").localPosition.x);
        Assert.Equal((spin + 500) % 360, Go("Item_Health").transform.eulerAngles.y, 0);
        Assert.Contains(Get<ShitInAir>("Sky").objs, o => o.flying && o.obj.activeSelf);
        Assert.False(Go("HelpPanel").activeSelf);

        Do("active FinalPanel true");
        Wait(0.5f);
        Assert.InRange(Text("FinalText").Length, 10, 40);
        Do("tap FinalText");
        Assert.EndsWith("see you soon.", Text("FinalText"));
        Wait(0.4f);
        Do("tap FinalText");
        Assert.False(Go("FinalPanel").activeSelf);
        Assert.True(Progress.inst.finalTrig);
    }

    /// <summary>The final panel, shown while the game is paused, still takes its two taps.</summary>
    [Fact]
    public void FinalPanelClosesWhilePaused()
    {
        Play.Start(seconds: 0.5f, prefs: Played);
        Do("tap MapButton");
        Do("active FinalPanel true");
        Wait(0.5f);
        Do("tap FinalText");
        Wait(0.4f);
        Do("tap FinalText");
        Assert.False(Go("FinalPanel").activeSelf);
    }

    /// <summary>Job 28: the builder gives the dictionary it was given, with each parameter; a duplicate key throws.</summary>
    [Fact]
    public void AnalyticsParametersBuildAndRefuseDuplicates()
    {
        Dictionary<string, object> given = new Dictionary<string, object> { ["mission"] = 3 };
        AnalyticsParameterBuilder b = new AnalyticsParameterBuilder(given).Add(AnalyticsEvent.AK47, 30).Add("money", 1500);
        Assert.Same(given, b.Build());
        Assert.Equal(new Dictionary<string, object> { ["mission"] = 3, ["ak47"] = 30, ["money"] = 1500 }, b.Build());
        Assert.Throws<ArgumentException>(() => b.Add("money", 1));
    }
}
