using MyTPS;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Jobs 10, 11 and 14: dialogue, mission points and refusing a repeat mission.</summary>
public class DialogueTests
{
    static void Saved()
    {
        Played();
        PlayerPrefs.SetInt("money", 400);
    }

    /// <summary>Job 10: the page types out with sound; a tap while typing shows it all, the next the next page; after the last the panel goes down and the end event starts the car mission.</summary>
    [Fact]
    public void DialogueTypesPagesAndRunsItsEndEvent()
    {
        Play.Start(seconds: 2, prefs: Saved);
        Do("move Player 30,0,30");
        Wait(0.7f);
        Assert.True(Shown("DialogePanel"));
        Assert.StartsWith("    P", Text("DialogeText"));
        Assert.NotEqual("    Page 1", Text("DialogeText"));
        Assert.True(Get<AudioSource>("TextSound").isPlaying);

        Do("tap DialogeTouch");
        Assert.Equal("    Page 1", Text("DialogeText"));
        Assert.False(Get<AudioSource>("TextSound").isPlaying);
        Assert.True(Shown("DialogeArrow"));
        Wait(0.1f);
        Do("tap DialogeTouch");
        Wait(1);
        Assert.Equal("    Page 2", Text("DialogeText"));
        Assert.False(RepeatMissionManager.inst.missionOn);

        Do("tap DialogeTouch");
        Assert.Equal("Down", Get<Animator>("DialogePanel").CurrentState);
        Wait(3);
        Assert.False(Shown("DialogePanel"));
        Assert.True(RepeatMissionManager.inst.missionOn);
    }

    /// <summary>Job 11: on foot or driving slowly in, with no stars: snapshot saved, dialogue, paused (the driver put out first); wanted: the refusal message only.</summary>
    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 0)]
    [InlineData(false, 2)]
    public void MissionPointStartsOnlyWithoutStars(bool inCar, int stars)
    {
        Play.Start(seconds: 2, prefs: Saved);
        if (stars > 0)
        {
            PoliceManager.inst.PlusStar(stars);
        }
        string mover = "Player";
        if (inCar)
        {
            GetIn(-2);
            mover = "Car_1";
        }
        Do("move " + mover + " 30,0,30");
        Wait(1.5f);

        Assert.Equal(CharState.normal, Get<StatesManager>("Player").curState);
        if (stars > 0)
        {
            Assert.Equal("Lose your police tail first", Text("Message"));
            Assert.False(Shown("DialogePanel"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(-1, PlayerPrefs.GetInt("M_money", -1));
        }
        else
        {
            Assert.True(Shown("DialogePanel"));
            Assert.Equal("    Page 1", Text("DialogeText"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(400, PlayerPrefs.GetInt("M_money", 0));
        }
    }

    /// <summary>Job 14: refusing a running car mission puts the player out at Resp_0 and restores the snapshot.</summary>
    [Fact]
    public void RefuseStopsTheMissionAndRestoresTheSnapshot()
    {
        Play.Start(seconds: 2, prefs: Saved);
        TakeMission(30);
        PlayerManager.inst.TakeMoney(700);

        Do("tap MapButton");
        Do("tap RefuseButton");
        Wait(3);
        Assert.Equal(CharState.normal, Get<StatesManager>("Player").curState);
        Assert.Equal(0f, (Go("Player").transform.position - Go("Resp_0").transform.position).magnitude, 2);
        Assert.Equal(400, PlayerManager.inst.money);
        Assert.False(RepeatMissionManager.inst.missionOn);
        Assert.False(Shown("CP1_0"));
        Assert.Null(Go("RepeatCar(Clone)"));
        Assert.Equal(1f, Time.timeScale);
    }
}
