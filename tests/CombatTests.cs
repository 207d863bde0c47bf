using MyTPS;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Jobs 5, 6 and 9: shooting, melee, flame and blasts, death and respawn; and the damage and ammo rules.</summary>
public class CombatTests
{
    static void Saved(int weapon, int ammo)
    {
        Played();
        PlayerPrefs.SetInt("money", 1000);
        PlayerPrefs.SetInt("Weap" + weapon, 1);
        PlayerPrefs.SetInt("Ammo" + weapon, ammo);
    }

    /// <summary>Stops the street NPC and puts it at p.</summary>
    static StatesManager Stand(string name, Vector3 p)
    {
        Get<AIManager>(name).ChangeAIState(AIStates.stay);
        Go(name).transform.position = p;
        return Get<StatesManager>(name);
    }

    static StatesManager Player => Get<StatesManager>("Player");

    /// <summary>Job 5: held Fire spends ammo, takes an NPC's armour then its life (it runs, then lies as a ragdoll, its gun hidden); aimed down, a bike takes hits.</summary>
    [Fact]
    public void HoldingFireHurtsAnNpcToARagdollAndDamagesABike()
    {
        Play.Start(seconds: 2, prefs: () => Saved(11, 90));
        Do("tap Weap_AK47");
        Wait(0.5f);
        StatesManager npc = Stand("Walker(Clone)", new Vector3(0, 0, 6));
        npc.curArmor = 20;
        Fire(0.05f);
        Assert.Equal("29/60", Text("AmmoText"));
        Assert.Equal(0, npc.curArmor);
        Assert.InRange(npc.curHealth, 92, 98);
        Assert.Equal(AIStates.walkAway, Get<AIManager>("Walker(Clone)").aiState);
        for (int i = 0; i < 20 && !npc.states.isDead; i++)
        {
            Go("Walker(Clone)").transform.position = new Vector3(0, 0, 6);
            Fire(0.1f);
        }
        Assert.True(npc.states.isDead);
        Assert.False(npc.activeModel.GetComponentInChildren<Rigidbody>().isKinematic);
        Assert.False(npc.curWeapon.m_instance.activeInHierarchy);
        Assert.True(npc.flameParticle.gameObject.activeInHierarchy);

        Do("move Bike_1 0,0,8");
        Do("axis Mouse Y -0.1");
        Wait(0.3f);
        Do("axis Mouse Y 0");
        Fire(0.5f);
        Assert.True(Get<AIVehicle>("Bike_1").mHealth < 1000);
    }

    /// <summary>Job 6: a punch lands on the one in front; flame burns 8 a tick and burns a car; a thrown grenade kills.</summary>
    [Fact]
    public void PunchLandsAndFlameBurnsCharactersAndCars()
    {
        Play.Start(seconds: 2, prefs: () => { Saved(13, 200); Saved(10, 4); });
        StatesManager npc = Stand("Walker(Clone)", new Vector3(0, 0, 1.3f));
        Fire(0.4f);
        Assert.InRange(100 - npc.curHealth, 13, 17);

        Do("tap Weap_Flamethrower");
        Wait(0.5f);
        npc = Stand("Walker(Clone)", new Vector3(0, 0, 3));
        int before = npc.curHealth;
        Fire(0.1f);
        Assert.True(before > npc.curHealth && (before - npc.curHealth) % 8 == 0);
        Assert.True(npc.flameParticle.isPlaying);

        Do("move Walker(Clone) 20,0,20");
        Do("move Car_1 0,0,4");
        Fire(0.2f);
        float hp = Get<AIVehicle>("Car_1").mHealth;
        Assert.True(hp < 1000 && hp % 8 == 0);

        Do("move Car_1 -20,0,20");
        Do("tap Weap_Grenade");
        Wait(0.5f);
        npc = Stand("Citizen(Clone)", new Vector3(0, 0, 8));
        Fire(0.1f);
        Wait(3);
        Assert.Equal("1/2", Text("AmmoText"));
        Assert.True(npc.states.isDead);
    }

    /// <summary>Job 9: drowning on foot from part health: "Wasted", −150, full health saved, back at Resp_0.</summary>
    [Fact]
    public void DrowningIsWastedAndRespawnsAtSavePointZero()
    {
        Play.Start(seconds: 2, prefs: () => { Saved(1, 30); PlayerPrefs.SetInt("health", 60); });
        Do("move Player 0,0,-295");
        Wait(0.5f);
        Assert.True(Player.states.isDead);
        Assert.Equal("Wasted", Text("MassiveText"));
        Wait(6);
        Assert.False(Player.states.isDead);
        Assert.Equal(100, Player.curHealth);
        Assert.True((Go("Resp_0").transform.position - Go("Player").transform.position).magnitude < 0.01f);
        Assert.Equal(850, PlayerPrefs.GetInt("money"));
        Assert.Equal(100, PlayerPrefs.GetInt("health"));
        Assert.Equal("850", Text("MoneyText"));
    }

    /// <summary>Job 9 in a repeat mission: the car blown up, "Mission Failed", the snapshot's ammo back, the mission restarted in a new car.</summary>
    [Fact]
    public void DyingInACarDuringARepeatMissionRestartsItFromTheSnapshot()
    {
        Play.Start(seconds: 2, prefs: () => Saved(1, 30));
        TakeMission(30);
        Assert.True(RepeatMissionManager.inst.missionOn);
        RuntimeWeapon pistol = Player.runtime.runtime_weapons.Find(r => r.w_actual.id == 1);
        pistol.curCarrying = 0;
        Go("Player").transform.root.GetComponent<AIVehicle>().HitVehicle(5000, null, false);
        Assert.True(Player.states.isDead);
        Wait(0.5f);
        Assert.Equal("Mission\nFailed", Text("MassiveText"));
        Wait(6);
        Assert.True(RepeatMissionManager.inst.missionOn && !Player.states.isDead);
        Assert.Equal(CharState.car, Player.curState);
        Assert.Equal("RepeatCar(Clone)", Go("Player").transform.root.name);
        Assert.Equal(18, pistol.curCarrying);
        Assert.Equal(1000, PlayerPrefs.GetInt("money"));
    }

    [Theory]
    [InlineData(50, 20, 100)]
    [InlineData(10, 0, 80)]
    [InlineData(0, 0, 70)]
    public void ArmourTakesAHitBeforeHealth(int armour, int armourLeft, int healthLeft)
    {
        Play.Start(seconds: 1, prefs: () => Saved(1, 30));
        StatesManager npc = Stand("Walker(Clone)", new Vector3(5, 0, 5));
        npc.curArmor = armour;
        Weapon w = ScriptableObject.CreateInstance<Weapon>();
        w.damage = 30;
        npc.GetHit(new RuntimeWeapon { w_actual = w }, true, 1);
        Assert.Equal(armourLeft, npc.curArmor);
        Assert.Equal(healthLeft, npc.curHealth);
    }

    /// <summary>Grenade and rocket blasts: centre damage falling to half at the radius's edge, by distance to each character; a car with two colliders is hit once.</summary>
    [Theory]
    [InlineData("Grenade", 120, 6)]
    [InlineData("TankRocket", 300, 10)]
    public void BlastDamageFallsOffWithDistance(string pool, float centre, float radius)
    {
        Play.Start(seconds: 2, prefs: () => Saved(1, 30));
        StatesManager near = Stand("Walker(Clone)", new Vector3(20, 0, 21));
        StatesManager far = Stand("Citizen(Clone)", new Vector3(24, 0, 20));
        near.curHealth = far.curHealth = 1000;
        AIVehicle car = Get<AIVehicle>("Car_1");
        car.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
        Do("move Car_1 16,0,20");
        car.mHealth = 100000;
        GameObject blast = ObjectPooler.instance.SpawnFromPool(pool, new Vector3(20, 0.05f, 20), Quaternion.identity);
        if (blast.GetComponent<Bullet>() != null)
        {
            blast.GetComponent<Bullet>().Fly(blast.transform.position, Vector3.zero);
            Engine.Step();
        }
        else
        {
            blast.GetComponent<MoverBullet>().Active();
        }
        Assert.False(blast.activeSelf);
        foreach (StatesManager sm in new[] { near, far })
        {
            float d = (blast.transform.position - sm.transform.position).magnitude;
            Assert.Equal(Mathf.RoundToInt(centre * (1 - d / (radius * 2))), 1000 - sm.curHealth);
        }
        Assert.True(near.curHealth < far.curHealth);
        Assert.Equal(centre * 10, 100000 - car.mHealth);
    }

    /// <summary>A reload tops the magazine up from carried ammo, or loads what is left.</summary>
    [Theory]
    [InlineData(10, 50, 30, 30)]
    [InlineData(10, 25, 30, 5)]
    [InlineData(10, 5, 15, 0)]
    public void ReloadLoadsFromCarriedAmmo(int loaded, int carried, int loadedAfter, int carriedAfter)
    {
        Play.Start(seconds: 1, prefs: () => Saved(11, 90));
        Do("tap Weap_AK47");
        Wait(0.5f);
        Player.curWeapon.curAmmo = loaded;
        Player.curWeapon.curCarrying = carried;
        Player.Reload();
        Assert.Equal(loadedAfter, Player.curWeapon.curAmmo);
        Assert.Equal(carriedAfter, Player.curWeapon.curCarrying);
        Assert.True(Player.states.isInteracting);
    }

    /// <summary>Firing with nothing left only clicks.</summary>
    [Fact]
    public void FiringWithNoAmmoLeftClicksEmpty()
    {
        Play.Start(seconds: 1, prefs: () => Saved(11, 90));
        Do("tap Weap_AK47");
        Wait(0.5f);
        RuntimeWeapon ak = Player.curWeapon;
        ak.curAmmo = ak.curCarrying = 0;
        Fire(2);
        Assert.Equal("0/0", Text("AmmoText"));
        Assert.Same(ak.w_actual.audio.empty, ak.w_hook.GetComponent<AudioSource>().lastOneShot);
        Assert.False(Player.states.isInteracting);
    }

    /// <summary>Landing after a fall of more than 2 m costs 33 a metre less 66.</summary>
    [Theory]
    [InlineData(4, 66)]
    [InlineData(2, 0)]
    public void FallDamageGrowsWithHeight(float height, int damage)
    {
        Play.Start(seconds: 1, prefs: () => Saved(1, 30));
        Transform p = Go("Player").transform;
        p.position = new Vector3(0, 10, 0);
        Player.rigid.velocity = new Vector3(0, -10, 0);
        Engine.Step();
        p.position -= Vector3.up * height;
        Player.rigid.velocity = Vector3.zero;
        Engine.Step();
        Assert.Equal(100 - damage, Player.curHealth);
    }
}
