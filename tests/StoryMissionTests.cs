/*
 * Plays story missions 0 to 8 through to their end using the same commands a player would trigger,
 * and also covers StopMission, the shooting-range pass rule and the briefing texts. The helpers
 * share one flow: Mission sets Progress.currentMission and then opens and starts the briefing,
 * Talk taps through a two-page dialogue, To moves a character onto a named object's position, and
 * Until polls a condition every 0.1 s. Every command goes through Run, which fails the test as
 * soon as a reply starts with "error". Each test starts its own game, and some seed weapons, ammo
 * and armor through PlayerPrefs before the scene runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MyTPS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Job 12: story missions 0-8 run to their end as a player plays them, and StopMission.</summary>
public class StoryMissionTests
{
    /// <summary>
    /// This is shorthand for the shared Progress instance, whose flags (hits, pointMis2,
    /// missionStop and others) show how far a mission has got.
    /// </summary>
    static Progress Pr => Progress.inst;

    static string Run(string line)
    {
        string r = Do(line);
        // A rejected command fails at once, with both the command line and the reply in the
        // message, instead of surfacing later as an unrelated assertion.
        Assert.False(r.StartsWith("error"), line + " -> " + r);
        return r;
    }

    /// <summary>The HUD's mission button opens mission n's briefing; its start button closes it and starts the mission.</summary>
    static void Mission(int n)
    {
        // The mission number is set before the button is tapped, so the briefing opens for mission
        // n.
        Run("set Progress Progress currentMission " + n);
        Run("tap MissionButton");
        Run("tap MissionStart");
        Assert.False(Go("MissionBrief").activeSelf);
    }

    /// <summary>Two taps a page: the typed-out first page to the next, the second to the end.</summary>
    static void Talk()
    {
        Assert.True(Go("DialogePanel").activeSelf);
        Run("tap DialogeTouch");
        Wait(0.6f);
        Run("tap DialogeTouch");
        Wait(1);
    }

    static string At(string name, float dx = 0, float dz = 0)
    {
        Vector3 p = Go(name).transform.position;
        // InvariantCulture keeps the decimal point as '.' so it never clashes with the comma
        // separators; for example, an object at (10, 0, 20) with dz = -5 gives "10,0,15". The y
        // coordinate is never offset.
        return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", p.x + dx, p.y, p.z + dz);
    }

    /// <summary>Walks (or drives) `who` onto the object named `where`.</summary>
    static void To(string who, string where, float dx = 0, float dz = 0)
    {
        // The one-second wait lets the move settle and any trigger at the destination fire before
        // the caller asserts.
        Run("move " + who + " " + At(where, dx, dz));
        Wait(1);
    }

    static void Until(Func<bool> done, float max = 30)
    {
        // The condition is checked before every wait, so one that is already true returns at once.
        // t counts simulated seconds in 0.1 steps, which means the default max of 30 allows about
        // 300 polls.
        for (float t = 0; !done(); t += 0.1f)
        {
            Assert.True(t < max, "timed out");
            Wait(0.1f);
        }
    }

    /// <summary>
    /// The text is read fresh on every access, so a lambda passed to Until sees each update to the
    /// message.
    /// </summary>
    static string Message => Get<Text>("Message").text;

    /// <summary>
    /// Positions count as the same when they are within 0.5 units of each other.
    /// </summary>
    static void Near(string a, string b) => Assert.True((Go(a).transform.position - Go(b).transform.position).magnitude < 0.5f, a + " not at " + b);

    static void GetIn(string car)
    {
        // The player is placed 3 units along x from the car, not on it.
        To("Player", car, 3);
        Run("tap GetInVehicle");
        Wait(4);
        // The four-second wait must cover the whole entering sequence, because only then does the
        // car report the player as its driver.
        Assert.Equal(VehicleStatus.Player, Get<AIVehicle>(car).vehicleStatus);
    }

    static void Fire(string weapon, float seconds)
    {
        Run("tap Weap_" + weapon);
        // The 0.3 s pause between choosing the weapon and firing lets the weapon switch take
        // effect.
        Wait(0.3f);
        Play.Fire(seconds);
    }

    /// <summary>
    /// Each id gets weapon flag 1 and 4 rounds, and armor is always set to 100, even when Guns() is
    /// called with no ids. It is called inside the prefs lambda so the values are stored before the
    /// game loads them.
    /// </summary>
    static void Guns(params int[] ids)
    {
        foreach (int id in ids)
        {
            PlayerPrefs.SetInt("Weap" + id, 1);
            PlayerPrefs.SetInt("Ammo" + id, 4);
        }
        PlayerPrefs.SetInt("armor", 100);
    }

    [Fact]
    public void Mission0_IntroThenTheCarAndTheFirstDialogue_EndAtTheFriendsHouse()
    {
        Play.Start();
        Mission(0);
        Wait(1);
        Assert.True(Go("Cinema").activeSelf);
        Assert.False(Go("HUD").activeSelf);
        // The intro cut scene runs with the HUD hidden, and this 24 s wait is how long the test
        // allows it to run before expecting the HUD back.
        Wait(24);
        Assert.True(Go("HUD").activeSelf);
        Near("Player", "NewGamePos");
        Near("MissionCar(Clone)", "Mis0CarPos");
        Assert.Equal("Thomas", Text("DialogeName"));
        Talk();
        Assert.Equal(1f, Time.timeScale);
        To("Player", "Mission_0_End");
        // Reaching the mission end pauses time while the closing dialogue is open.
        Assert.Equal(0f, Time.timeScale);
        Talk();
        Assert.False(Go("DialogePanel").activeSelf);
        Assert.False(Get<NavigationArrow>("NavigationArrow").arrow.gameObject.activeSelf);
        Assert.Equal(0, PlayerManager.inst.saveID);
        Wait(2.5f);
        Assert.True(GameManager.instance.helpPanel.activeSelf);
    }

    [Fact]
    public void Mission1_ShootingRange_CountsEachStage_ThenTheRpgCar_ThenGivesTheOwnWeaponsBack()
    {
        Play.Start(prefs: () =>
        {
            PlayerPrefs.SetInt("Weap11", 1);
            PlayerPrefs.SetInt("Ammo11", 45);
        });
        Mission(1);
        Wait(4);
        Talk();
        List<string> said = new List<string>();
        // Each pair holds the weapon name used in the range's prompt and the suffix of that
        // weapon's HUD button.
        foreach (var (take, weapon) in new[] { ("pistol", "Pistol"), ("AK-47", "AK47"), ("sniper rifle", "Sniper"), ("Vulcan", "Minigun") })
        {
            Until(() => Message == "Take " + take + " and get ready");
            Run("tap Weap_" + weapon);
            Until(() => Message == "Start!");
            Run("press Fire");
            Until(() => Message.Contains("hits"));
            Run("release Fire");
            said.Add(Message);
        }
        // The messages are compared exactly, including the double space in the sniper stage's
        // text.
        Assert.Equal(new[] { "3 hits in the target from 3", "3 hits in the target from 3", "2 hits in the target from  2", "4 hits in the target from 4" }, said);
        // The hit counter is back at 0 once all four stages are done.
        Assert.Equal(0, Pr.hits);
        Until(() => Message == "Take RPG and smash the car");
        Assert.False(Go("Weap_AK47").activeSelf);
        Run("tap Weap_RPG");
        Run("press Fire");
        Until(() => Pr.destrVeh_1, 5);
        Run("release Fire");
        Until(() => Go("DialogePanel").activeSelf, 5);
        Wait(1.5f);
        Talk();
        Assert.True(Go("Weap_AK47").activeSelf);
        Assert.False(Go("Weap_RPG").activeSelf);
        RuntimeWeapon ak = PlayerManager.inst.player.runtime.runtime_weapons.Find(w => w.w_actual.id == 11);
        // The AK-47 seeded at 326 with 45 rounds comes back with the same total, counting both the
        // loaded and the carried rounds.
        Assert.Equal(45, ak.curAmmo + ak.curCarrying);
    }

    [Fact]
    public void Mission2_KillTheTarget_ThenTheTwoStarsMustBeLost()
    {
        Play.Start(prefs: () => Guns());
        Mission(2);
        Wait(3);
        Near("Player", "Resp_Tomas");
        To("Player", "Point_1");
        Talk();
        Assert.True(Pr.pointMis2);
        Assert.False(PoliceManager.inst.canStars);
        To("Player", "Mis2Target(Clone)", 0, -5);
        Wait(4);
        Assert.Equal(AIStates.shoot, Get<AIManager>("Mis2Target(Clone)").aiState);
        To("Player", "Mis2TargetPos", 0, -15);
        Fire("Pistol", 3);
        Assert.True(Pr.isDeadMis2);
        Assert.Equal(2, PoliceManager.inst.stars);
        Assert.True(PoliceManager.inst.canStars);
        // This makes 15 moves, to x = 40, 140 and so on up to 1440, each followed by a 4 s wait,
        // which gives about 60 s of flight for both stars to be lost.
        for (int x = 40; x < 1500; x += 100)
        {
            Run("move Player " + x + ",0,-15");
            Wait(4);
        }
        Assert.Equal(0, PoliceManager.inst.stars);
        Assert.False(PlayerManager.inst.player.states.isDead);
    }

    [Fact]
    public void Mission3_GoodsRun_CutSceneAmbush_ThenBackToThomas()
    {
        Play.Start();
        Mission(3);
        Wait(3);
        Assert.Equal("Get into the car near", Message);
        GetIn("Mis3Car(Clone)");
        Assert.Equal("Point_2", NavigationArrow.inst.target.name);
        To("Mis3Car(Clone)", "Point_2");
        Talk();
        Assert.True(Pr.pointMis3);
        Wait(7);
        Assert.Equal(CharState.normal, PlayerManager.inst.player.curState);
        Talk();
        Wait(1);
        Assert.Equal("Need to get back to Thomas", Message);
        // Entries 2, 3 and 4 of the mission object list are expected to be the ambushers, all of
        // them shooting by this point.
        foreach (GameObject g in Pr.missionObjects.GetRange(2, 3))
        {
            Assert.Equal(AIStates.shoot, g.GetComponent<AIManager>().aiState);
        }
        GetIn("Mis3Car(Clone)");
        Assert.Equal("Point_3", NavigationArrow.inst.target.name);
        To("Mis3Car(Clone)", "Point_3");
        Talk();
        Assert.True(Pr.missionStop);
        Assert.False(Go("Point_3").activeSelf);
        Assert.Equal(CharState.normal, PlayerManager.inst.player.curState);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Mission4_BrawlTurnsToAShootOutOnAGunshot_ThenTheCarToPoint5()
    {
        Play.Start(prefs: () => Guns(1));
        Mission(4);
        Wait(3);
        To("Player", "Point_4");
        Talk();
        // Entries 1 and 2 of the mission objects are the two brawlers. The same list is checked
        // again after the gunshot.
        List<GameObject> enemies = Pr.missionObjects.GetRange(1, 2);
        Assert.All(enemies, g => Assert.Equal(AIStates.fight, g.GetComponent<AIManager>().aiState));
        Assert.False(Go("Point_4").activeSelf);
        To("Player", "Mis4Pos_1", 0, -10);
        // Fixing the camera yaw before firing stops the shot direction from depending on where the
        // camera was left.
        Run("set CameraRig CameraHandler LookAngle 0");
        Fire("Pistol", 1);
        Assert.All(enemies, g => Assert.Equal(AIStates.shoot, g.GetComponent<AIManager>().aiState));
        Assert.All(enemies, g => Assert.True(g.GetComponent<AIManager>().policeReaction));
        GetIn("Mis4Car(Clone)");
        Assert.True(Go("Point_5").activeSelf);
        To("Mis4Car(Clone)", "Point_5");
        Talk();
        Assert.True(Pr.missionStop);
        Assert.Equal(CharState.normal, PlayerManager.inst.player.curState);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MissionCarWreckedWhileThePlayerIsOnFoot_FailsWithADeath()
    {
        Play.Start(prefs: () => Guns(18));
        Mission(4);
        Wait(3);
        To("Player", "Mis4Car(Clone)", 0, -12);
        Run("set CameraRig CameraHandler LookAngle 0");
        Fire("RPG", 3);
        // The RPG fire destroys the mission car outright, and because the player is on foot the
        // mission ends in a death.
        Assert.Null(Go("Mis4Car(Clone)"));
        Wait(1);
        Assert.Equal("Wasted", Text("MassiveText"));
    }

    /// <summary>Mission 5 runs mission 6's script (Progress's `case 5: case 6:`); the item, reached mid-punch, gives one car.</summary>
    [Theory]
    [InlineData(5)]
    [InlineData(6)]
    public void Missions5And6_TheItem_TheAmbush_ThenTheCarToPoint10(int n)
    {
        Play.Start();
        Mission(n);
        Wait(3);
        Assert.Equal("Mis6Item(Clone)", NavigationArrow.inst.target.name);
        To("Player", "Mis6Ambush");
        Assert.Equal(30f, Get<AIManager>("Mis6Enemy(Clone)").reactionDistance);
        // Fire is held while the player moves onto the item, so the pickup happens mid-punch. The
        // test then checks that this still spawns exactly one mission car.
        Run("press Fire");
        Wait(0.15f);
        To("Player", "Mis6ItemPos");
        Run("release Fire");
        Assert.True(Go("Point_10").activeSelf);
        Assert.Null(Go("Mis6Item(Clone)"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AIVehicle>(), v => v.name == "MissionCar(Clone)");
        Near("MissionCar(Clone)", "Mis6CarPos");
        GetIn("MissionCar(Clone)");
        To("MissionCar(Clone)", "Point_10");
        Talk();
        Assert.False(NavigationArrow.inst.arrow.gameObject.activeSelf);
        Assert.Equal(CharState.normal, PlayerManager.inst.player.curState);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Mission7_StoppedThenReplayed_HelicopterToTheRoof_CutScene_TheHitCopBacksAway_KillHim_ThenPoint12()
    {
        Play.Start(prefs: () => Guns(1, 18));
        Mission(7);
        Wait(3);
        // Stopping the mission and clearing its objects before starting mission 7 again checks
        // that a replay begins from a clean state.
        Run("call Progress Progress StopMission");
        Run("call Progress Progress MisObjsClear");
        Mission(7);
        Wait(3);
        To("Player", "Mis7Heli(Clone)", 0, 4);
        Run("tap GetInHelic");
        Wait(4);
        Assert.Equal("Fly to the roof next to the hospital", Message);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Item>(), i => i.name == "Mis7Armor(Clone)");
        Assert.True(Go("Point_11").activeSelf);
        To("Mis7Heli(Clone)", "Point_11");
        Assert.True(Pr.mis_7_point);
        Wait(1.5f);
        Assert.True(Go("Cinema").activeSelf);
        Wait(4);
        Assert.False(Go("Cinema").activeSelf);
        Assert.False(Go("Point_11").activeSelf);
        Run("tap OutHeli");
        Wait(4);
        To("Player", "Mis7Cop(Clone)", 0, -14);
        Run("set CameraRig CameraHandler LookAngle 0");
        Wait(0.5f);
        // A short pistol burst is expected to leave the cop standing in the stay state at half
        // move amount, backing away rather than fighting. The RPG shot that follows kills him and
        // opens Point_12.
        Fire("Pistol", 0.2f);
        Assert.Equal(AIStates.stay, Get<AIManager>("Mis7Cop(Clone)").aiState);
        Assert.Equal(0.5f, Get<StatesManager>("Mis7Cop(Clone)").inp.moveAmount);
        Fire("RPG", 0.3f);
        Assert.True(Go("Point_12").activeSelf);
        To("Player", "Point_12");
        Talk();
        Assert.False(Go("DialogePanel").activeSelf);
        Assert.False(NavigationArrow.inst.arrow.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Mission8_Rescue_CutScene_ThenTheFinalPanelClosesOnTheSecondTap()
    {
        Play.Start();
        Mission(8);
        Wait(3);
        // The second-island blocker stays off while mission 8 runs. The StopMission test expects
        // it to turn on.
        Assert.False(Go("StopSecondIsland").activeSelf);
        Assert.Equal("Mis8Final", NavigationArrow.inst.target.name);
        To("Player", "Mis8Ambush");
        Assert.NotNull(Go("Mis8Enemy(Clone)"));
        To("Player", "Mis8Final");
        Assert.True(Pr.mis_8_point);
        Wait(2);
        Assert.True(Go("Cinema").activeSelf);
        Assert.False(Get<InputHandler>("Player").canInput);
        Wait(8);
        Assert.True(Go("FinalPanel").activeSelf);
        Run("tap FinalText");
        Wait(0.5f);
        Assert.EndsWith("see you soon.", Text("FinalText"));
        Assert.True(Go("FinalPanel").activeSelf);
        Run("tap FinalText");
        Wait(0.5f);
        Assert.False(Go("FinalPanel").activeSelf);
        Assert.False(Go("Cinema").activeSelf);
        Assert.True(Go("HUD").activeSelf);
        Assert.True(Get<InputHandler>("Player").canInput);
    }

    [Fact]
    public void StopMission_StopsTheScript_AndShutsTheSecondIsland()
    {
        Play.Start();
        Mission(8);
        Wait(3);
        Run("call Progress Progress StopMission");
        Assert.True(Pr.missionStop);
        Assert.True(Go("StopSecondIsland").activeSelf);
        Assert.False(NavigationArrow.inst.arrow.gameObject.activeSelf);
        To("Player", "Mis8Final");
        // Ten seconds is longer than the 2 + 8 s that the mission 8 test needs to reach the final
        // panel, so a stopped mission shows that nothing fires.
        Wait(10);
        Assert.False(Go("FinalPanel").activeSelf);
        Assert.False(Go("Cinema").activeSelf);
    }

    /// <summary>A range stage passes with more than half its targets hit: 2 of 3, not 1.</summary>
    [Theory]
    [InlineData(4f, 1, false)]
    [InlineData(9f, 2, true)]
    public void RangeStage_PassesOnlyWithMoreThanHalfTheTargetsHit(float fireSeconds, int hits, bool passed)
    {
        Play.Start();
        Mission(1);
        Wait(4);
        Talk();
        Until(() => Message == "Take pistol and get ready");
        Run("tap Weap_Pistol");
        Until(() => Message == "Start!");
        // Log captures the output from this stretch so the test can look for the pass sound's name
        // in it.
        string log = Log(() =>
        {
            Play.Fire(fireSeconds);
            Until(() => Message.Contains("hits"));
        });
        Assert.Equal(hits + " hits in the target from 3", Message);
        // Firing for 4 s gives 1 hit out of 3, which fails; firing for 9 s gives 2 out of 3, which
        // passes, so "tire_pistol" appears only when the stage is passed.
        Assert.Equal(passed, log.Contains("tire_pistol"));
    }

    [Theory]
    [InlineData(0, "Mission #1", "    - Reach your friend's house without incident.")]
    [InlineData(9, "Mission #10", "    - Tear Andy out of Thomas's hands.")]
    public void MissionBriefing_TitleCountsFromOne_AndAnUnknownMissionKeepsTheText(int n, string title, string text)
    {
        Play.Start(seconds: 1, prefs: Played);
        // The briefing is first opened for mission 8 so its text is on screen. For the unknown
        // mission 9 the title changes to "Mission #10" while mission 8's text is left in place.
        Run("set Progress Progress currentMission 8");
        Run("tap MissionButton");
        Run("set Progress Progress currentMission " + n);
        Run("tap MissionButton");
        Assert.True(Go("MissionBrief").activeSelf);
        // The title counts from one: mission 0 shows "Mission #1" and mission 9 shows "Mission
        // #10", both in the briefing and on the HUD button.
        Assert.Equal(title, Text("MissionTitle"));
        Assert.Equal(title, Text("MissionButton"));
        Assert.Equal(text, Text("MissionText"));
    }
}
