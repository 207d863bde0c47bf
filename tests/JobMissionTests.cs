using MyTPS;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Jobs 13, 15 and 16: the repeat car-point missions, selling a stolen vehicle and cargo delivery.</summary>
public class JobMissionTests
{
    static void Saved()
    {
        Played();
        PlayerPrefs.SetInt("money", 200);
    }

    static bool MarkerOver(string zone)
    {
        Bounds b = Go(zone).GetComponent<Collider>().bounds;
        Vector3 p = Go("CargoMarker").transform.position;
        return p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z;
    }

    /// <summary>Job 13: both routes, the arrow's meter from the car, checkpoint by checkpoint, to the reward, then the point locked with its timer (and not taken while locked).</summary>
    [Theory]
    [InlineData(1, 30, 100, 1000)]
    [InlineData(2, 45, -100, 1500)]
    public void CarPointsPayTheRouteRewardAndLockThePoint(int route, int pointX, int cpX, int reward)
    {
        Play.Start(seconds: 2, prefs: Saved);
        TakeMission(pointX);
        Do("move RepeatCar(Clone) " + cpX + ",0,77");
        Wait(0.5f);
        Assert.Equal("23 m", Text("NavMeter"));
        for (int i = 0; i < 3; i++)
        {
            Assert.True(Shown("CP" + route + "_" + i));
            Do("move RepeatCar(Clone) " + cpX + ",0," + (100 + 40 * i));
            Wait(3);
        }
        Wait(1);
        Assert.Equal("Mission\nsuccess", Text("MassiveText"));
        Wait(6);
        Assert.Equal(200 + reward, PlayerManager.inst.money);
        Assert.Equal(200 + reward, PlayerPrefs.GetInt("money", 0));
        Assert.Equal(CharState.normal, Get<StatesManager>("Player").curState);
        Assert.Equal(Go("CP" + route + "PlayerPos").transform.position, Go("Player").transform.position);
        Assert.Matches(@"^1:5\d$", Text("RepeatTimer_" + route));

        Do("move Player " + pointX + ",0,30");
        Wait(1);
        Assert.False(Shown("DialogePanel"));
        Assert.False(RepeatMissionManager.inst.missionOn);
    }

    /// <summary>One message a checkpoint (first, new, last) and 10 s more on the countdown for each reached.</summary>
    [Fact]
    public void CheckpointsAddTenSecondsWithTheirMessages()
    {
        Play.Start(seconds: 2, prefs: Saved);
        TakeMission(30);
        Assert.Equal("Time is limited, let's go!", Text("Message"));
        string[] next = { "New point, let's go!", "Last point, let's go!" };
        for (int i = 0; i < 2; i++)
        {
            Wait(1.5f);
            int left = int.Parse(Text("Message").TrimEnd('.'));
            float at = Time.time;
            Do("move RepeatCar(Clone) 100,0," + (100 + 40 * i));
            Wait(1);
            Assert.Equal(next[i], Text("Message"));
            Wait(2.5f);
            int now = int.Parse(Text("Message").TrimEnd('.'));
            Assert.InRange(now - left + (Time.time - at), 9, 11);
        }
    }

    /// <summary>The countdown at zero: "Mission Failed", the snapshot back, the same mission started again.</summary>
    [Fact]
    public void CountdownOutFailsAndRestartsFromTheSnapshot()
    {
        Play.Start(seconds: 2, prefs: Saved);
        TakeMission(45);
        PlayerManager.inst.TakeMoney(500);
        Do("move RepeatCar(Clone) -100,0,100");
        for (int i = 0; i < 100 && !Shown("MassiveText"); i++)
        {
            Wait(0.5f);
        }
        Assert.Equal("Mission\nFailed", Text("MassiveText"));
        Wait(8);
        Assert.Equal(200, PlayerManager.inst.money);
        Assert.True(RepeatMissionManager.inst.missionOn);
        Assert.Equal(new[] { false, false, false }, RepeatMissionManager.inst.mis_carpoints_2_points);
        Assert.True(Shown("CP2_0"));
        Assert.Equal(CharState.car, Get<StatesManager>("Player").curState);
    }

    /// <summary>The cooldown shows minutes and two-digit seconds.</summary>
    [Theory]
    [InlineData(65.5f, "1:05")]
    [InlineData(130.9f, "2:10")]
    public void CooldownTextIsMinutesAndPaddedSeconds(float left, string shown)
    {
        Play.Start(seconds: 2, prefs: Saved);
        Do("call RepeatMission_1 MissionTimer OnMission CarPoints_1");
        Do("set RepeatMission_1 MissionTimer timer " + left);
        Wait(0.03f);
        Assert.Equal(shown, Text("RepeatTimer_1"));
    }

    /// <summary>Job 15: the door opens for a driven vehicle and shuts when the player gets out; the sale pays by kind, clears the stars, saves and shuts the gate for 180 s.</summary>
    [Theory]
    [InlineData("Car_1", -2, 1500)]
    [InlineData("Bike_1", 6, 750)]
    public void SellingAStolenVehiclePaysByKind(string vehicle, float x, int price)
    {
        Play.Start(seconds: 2, prefs: Saved);
        PoliceManager.inst.PlusStar(2);
        GetIn(x);
        Animator door = Get<Animator>("GarageDoor");
        Do("move " + vehicle + " 60,0,0");
        Wait(0.5f);
        Assert.True(door.GetBool("up"));
        Assert.False(Shown("GateBox"));
        Do("call GameManager GameManager GetInOut 1");
        Wait(3.5f);
        Assert.False(door.GetBool("up"));
        Assert.True(Shown("GateBox"));

        Do("call GameManager GameManager GetInOut 0");
        Wait(3.5f);
        Do("move " + vehicle + " 60,0,12");
        Wait(2);
        Assert.Equal(200 + price, PlayerManager.inst.money);
        Assert.Equal(200 + price, PlayerPrefs.GetInt("money", 0));
        Assert.Equal(0, PoliceManager.inst.stars);
        Assert.Null(Go(vehicle));
        Assert.Equal(Go("GaragePlayerPos").transform.position, Go("Player").transform.position);
        Assert.False(Shown("SellTrigger"));
        Assert.True(Shown("GateBox"));
        Assert.Matches(@"^(2:5\d|3:00)$", Text("TheftTimerText"));
    }

    /// <summary>Job 16: the first action picks the cargo up and moves the marker, the second delivers for the distance; the button goes with the job.</summary>
    [Fact]
    public void CargoIsPickedUpAndDeliveredForTheDistance()
    {
        Play.Start(seconds: 2, prefs: Saved);
        Do("active MissionCargo true");
        Wait(0.5f);
        MissionCargo job = Get<MissionCargo>("MissionCargo");
        Assert.Equal(new Vector3(20, 0, 50), job.cargo.transform.position);
        Assert.True(MarkerOver("GetPoint_0"));
        Assert.Equal(1.3f, Go("CargoMarker").transform.position.y, 3);

        Do("tap CargoAction");
        Assert.False(job.cargo.activeSelf);
        Assert.True(MarkerOver("SetPoint_0"));
        Do("tap CargoAction");
        Wait(1);
        int pay = Mathf.RoundToInt(job.distance * 2);
        Assert.True(pay > 150);
        Assert.Equal(200 + pay, PlayerManager.inst.money);
        Assert.Equal(200 + pay, PlayerPrefs.GetInt("money", 0));
        Assert.False(Shown("MissionCargo"));
        Assert.Equal("error: CargoAction is hidden", Do("tap CargoAction"));
    }

    /// <summary>A vehicle breaking the box fails the job, which can't be taken again for 30 s.</summary>
    [Fact]
    public void VehicleBreakingTheBoxFailsTheCargoJob()
    {
        Play.Start(seconds: 2, prefs: Saved);
        GetIn(-2);
        Do("active MissionCargo true");
        Wait(0.5f);
        Do("move Car_1 20,0,50");
        Wait(0.5f);
        Assert.False(Shown("MissionCargo"));
        Assert.Null(Go("CargoBox(Clone)"));

        Do("move Car_1 60,0,-30");
        Do("active MissionCargo true");
        Wait(0.5f);
        Assert.False(Shown("MissionCargo"));
        Wait(30);
        Do("active MissionCargo true");
        Wait(0.5f);
        Assert.True(Shown("MissionCargo"));
    }
}
