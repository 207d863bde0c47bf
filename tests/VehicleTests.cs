using MyTPS;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Jobs 17, 18 and 21: cars and bikes, the helicopter and the tank, water and the map border; the tachometer and tank rules.</summary>
public class VehicleTests
{
    static void Begin()
    {
        GameManager.accelFwd = GameManager.accelBack = 0;
        GameManager.shift = false;
        Play.Start(seconds: 2, prefs: Played);
    }

    static Transform Seat => Go("Player").transform.parent;

    /// <summary>Walks to a vehicle and taps its get-in button.</summary>
    static void Enter(string at, string button)
    {
        Do("move Player " + at);
        Wait(0.5f);
        Do("tap " + button);
        Wait(1.2f);
    }

    /// <summary>Job 17: get in a car (a second press inside the 3 s cooldown is ignored), drive, knock a prop over, get out; the car explodes; then the bike.</summary>
    [Fact]
    public void DrivingACarAndABike()
    {
        Begin();
        Enter("0,0,-10", "GetInVehicle");
        Assert.True(Go("Car_UI").activeSelf);
        Assert.Same(Go("Car_1").transform, Seat.parent);
        Do("tap OutVeh");
        Wait(1.2f);
        Assert.True(Go("Car_UI").activeSelf);
        Do("call GameManager GameManager VehicleAccelForward 1");
        Wait(1);
        Assert.InRange(int.Parse(Text("SpeedText")), 20, 40);
        Do("call GameManager GameManager VehicleAccelForward 0");
        Do("move Car_1 -3,0,-18");
        Wait(0.1f);
        Assert.False(Get<Rigidbody>("Hydrant").isKinematic);
        Wait(1.5f);
        Do("tap OutVeh");
        Wait(1.2f);
        Assert.False(Go("Car_UI").activeSelf);
        Assert.Null(Seat);
        Do("call Car_1 VehicleHit HitVehicle 1500 Player true");
        Assert.True(Get<AIVehicle>("Car_1").mHealth <= 0);
        Assert.True(Go("Explosion(Clone)").activeSelf);
        Wait(2);
        Enter("8,0,-10", "GetInVehicle");
        Assert.Same(Go("Bike_1").transform, Seat.parent);
        Assert.True(Go("Car_UI").activeSelf);
    }

    /// <summary>Job 18: the helicopter climbs (altimeter, no exit in the air) and lands; the tank drives, fires a pooled rocket that wrecks a car, smokes at a third and is wrecked at 0.</summary>
    [Fact]
    public void FlyingTheHelicopterAndDrivingTheTank()
    {
        Begin();
        Enter("20,0,-12", "GetInHelic");
        Do("axis HeliUp 1");
        Wait(2);
        Assert.Equal("11", Text("HeightText"));
        Assert.False(Go("OutHeli").activeSelf);
        Do("axis HeliUp -1");
        Wait(2.5f);
        Do("axis HeliUp 0");
        Assert.Equal("0", Text("HeightText"));
        Do("tap OutHeli");
        Wait(1.2f);
        Assert.False(Go("Heli_UI").activeSelf);

        Enter("35,0,-12", "GetInTank");
        Assert.True(Go("Tank_UI").activeSelf);
        Do("axis TankVer 1");
        Wait(1);
        Do("axis TankVer 0");
        Assert.InRange(Go("Tank").transform.position.z, -12, -10);
        Do("axis TankVer2 1");
        Wait(6);
        Do("axis TankVer2 0");
        Do("move Car_1 35,0,5");
        Do("press FireTank");
        Engine.Step();
        Do("release FireTank");
        Wait(0.5f);
        Assert.True(Get<AIVehicle>("Car_1").mHealth <= 0);
        Assert.False(Go("TankRocket(Clone)").activeSelf);
        Do("call Tank VehicleHit HitVehicle 6000 Player true");
        Assert.False(Go("TankSmoke").activeSelf);
        Do("call Tank VehicleHit HitVehicle 1000 Player true");
        Assert.True(Go("TankSmoke").activeSelf);
        Do("call Tank VehicleHit HitVehicle 3000 Player true");
        Wait(0.1f);
        Assert.True(Go("TankWreck").activeSelf);
        Assert.Null(Go("Tank"));
        Assert.True(Get<StatesManager>("Player").states.isDead);
    }

    /// <summary>Job 21: a car in deep water is wrecked, the player drowns there; the border puts one back inside.</summary>
    [Fact]
    public void WaterWrecksAndDrownsAndTheBorderClamps()
    {
        Begin();
        Do("move Player 30,0,-295");
        Do("move Car_1 0,0,-295");
        Wait(0.1f);
        Assert.True(Get<AIVehicle>("Car_1").mHealth <= 0);
        Do("move Player 1520,0,5");
        Wait(0.1f);
        Assert.Equal(1500, Go("Player").transform.position.x, 3);
        Do("move Player 30,0,670");
        Wait(0.1f);
        Assert.Equal(650, Go("Player").transform.position.z, 3);
        Do("move Player 5,0.6,-295");
        Wait(0.1f);
        Assert.False(Get<StatesManager>("Player").states.isDead);
        Do("move Player 5,0,-295");
        Wait(0.1f);
        Assert.True(Get<StatesManager>("Player").states.isDead);
    }

    /// <summary>The tachometer: automatic gears show the gear, R backing, N standing (idle needle at 135); a manual box shows its gear, and N after a shift down.</summary>
    [Theory]
    [InlineData(true, 1, 0, false, "3")]
    [InlineData(true, 0, 1, false, "R")]
    [InlineData(true, 0, 0, false, "N")]
    [InlineData(false, 1, 0, false, "1")]
    [InlineData(false, 0, 1, true, "N")]
    public void TachometerShowsGearAndSpeed(bool automatic, float gas, float back, bool shiftDown, string gear)
    {
        Begin();
        Get<AIVehicle>("Car_1").automaticGear = automatic;
        Enter("0,0,-10", "GetInVehicle");
        GameManager.shift = shiftDown;
        GameManager.accelFwd = gas;
        GameManager.accelBack = back;
        Wait(2);
        GameManager.shift = false;
        Assert.Equal(gear, Text("GearText"));
        int speed = (int)Get<AIVehicle>("Car_1").vehicleSpeed;
        Assert.InRange(int.Parse(Text("SpeedText")), speed - 1, speed);
        if (gas + back == 0)
        {
            Assert.Equal(135, Go("TachoNeedle").transform.rotation.eulerAngles.z, 1);
        }
    }

    /// <summary>The tank's barrel stops at +10 and -45 degrees; a held switch button moves to the next launcher once, and only the chosen one fires.</summary>
    [Fact]
    public void TankBarrelIsClampedAndWeaponsCycle()
    {
        Begin();
        Enter("35,0,-12", "GetInTank");
        Do("axis TankVer2 1");
        Wait(8);
        Assert.Equal(10, Go("MainGun").transform.localEulerAngles.x, 2);
        Do("axis TankVer2 -1");
        Wait(40);
        Do("axis TankVer2 0");
        Assert.Equal(315, Go("MainGun").transform.localEulerAngles.x, 2);

        WeaponLauncher[] l = Get<Tank>("Tank").WeaponLists;
        Do("press SwitchGunTank");
        Wait(0.2f);
        Do("release SwitchGunTank");
        Assert.Equal(1, Get<Tank>("Tank").CurrentWeapon);
        Assert.True(l[1].OnActive && !l[0].OnActive);
        Do("press FireTank");
        Engine.Step();
        Do("release FireTank");
        Vector3 shot = Go("TankRocket(Clone)").transform.position - Go("Tank").transform.position;
        Assert.True(shot.x > 0.2f);
        Get<TankController>("GameManager").SwitchGun();
        Assert.Equal(0, Get<Tank>("Tank").CurrentWeapon);
        Assert.True(l[0].OnActive && !l[1].OnActive);
    }
}
