using System.Collections.Generic;
using System.Linq;
using MyTPS;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Jobs 19 and 20: the wanted level and police, traffic, AI and clean-up; the star and pooling rules.</summary>
public class StreetTests
{
    static PoliceManager Police => PoliceManager.inst;

    static void Begin(float seconds = 2)
    {
        Play.Start(seconds: seconds, prefs: () =>
        {
            Played();
            PlayerPrefs.SetInt("Weap1", 1);
            PlayerPrefs.SetInt("Ammo1", 60);
        });
        Get<StatesManager>("Player").godMod = true;
    }

    static List<GameObject> Out(params PoolObjs[] kinds) => kinds.SelectMany(k => PoolerForAI.instance.Taken(k)).ToList();

    /// <summary>Each live counter equals what is out of its pools.</summary>
    static void CountersMatchPools()
    {
        Assert.Equal(Out(PoolObjs.humans).Count, GameManager.instance.currentHumans);
        Assert.Equal(Out(PoolObjs.vehicles).Count, GameManager.instance.currentVehicles);
        Assert.Equal(Out(PoolObjs.polices, PoolObjs.swats, PoolObjs.soldiers).Count, Police.curPolice);
        Assert.Equal(Out(PoolObjs.polVeh, PoolObjs.swatVeh, PoolObjs.soldVeh).Count, Police.curPoliceCars);
    }

    /// <summary>Job 19: killing a walker brings a star, the siren and the police and hides the shop; after the quiet spell the star goes and the police leave.</summary>
    [Fact]
    public void AKillBringsThePoliceUntilTheQuietSpellEnds()
    {
        Begin();
        Do("call Walker(Clone) StatesManager ExplosionHit 999 true true");
        Assert.Equal(1, Police.stars);
        Assert.True(Go("Star_1").activeSelf);
        Assert.False(Go("Star_2").activeSelf);
        Assert.True(Get<AudioSource>("Siren").isPlaying);
        Wait(5);
        Assert.False(Go("ShopIcon").activeSelf);
        Assert.InRange(Police.curPolice, 2, 3);
        Assert.Equal(1, Police.curPoliceCars);
        Wait(26);
        Assert.Equal(0, Police.stars);
        Assert.False(Go("Star_1").activeSelf);
        Assert.False(Get<AudioSource>("Siren").isPlaying);
        Assert.True(Go("ShopIcon").activeSelf);
        Do("move Player 400,0,0");
        Wait(3);
        Assert.Equal(0, Police.curPolice);
        CountersMatchPools();
    }

    /// <summary>Job 20: the street fills to its pools, the walker wanders and flees a shot, an ambush spawns enemies that fight back, far walkers are moved near the player.</summary>
    [Fact]
    public void TheStreetLivesAndAnAmbushFightsBack()
    {
        Begin(10);
        Assert.Equal(8, GameManager.instance.currentHumans);
        Assert.Equal(4, GameManager.instance.currentVehicles);
        CountersMatchPools();
        Assert.Equal(AIStates.walk, Get<AIManager>("Walker(Clone)").aiState);
        Do("tap Weap_Pistol");
        Wait(0.5f);
        Go("Walker(Clone)").transform.position = new Vector3(0, 0, 10);
        Fire(0.1f);
        Assert.Equal(AIStates.walkAway, Get<AIManager>("Walker(Clone)").aiState);

        Object.Instantiate(Progress.inst.propsMis6);
        Do("move Player -120,0,0");
        Wait(0.1f);
        AIManager[] enemies = Object.FindObjectsOfType<AIManager>().Where(a => a.name == "Mis6Enemy(Clone)").ToArray();
        Assert.Equal(2, enemies.Length);
        Wait(1);
        Fire(0.1f);
        Assert.All(enemies, e => Assert.Equal(AIStates.shoot, e.aiState));

        Do("move Player 600,0,0");
        Wait(3);
        Vector3 p = Go("Player").transform.position;
        Assert.All(Out(PoolObjs.humans), h => Assert.InRange((h.transform.position - p).magnitude, 0, 80));
        CountersMatchPools();
    }

    /// <summary>Stars add up to 5 at most and drop one a quiet spell, a new crime restarting it; they never go below 0; a mission holding them stops a kill's star.</summary>
    [Fact]
    public void StarsCapAtFiveAndFallAfterTheQuietSpell()
    {
        Begin();
        Police.PlusStar(4);
        Wait(20);
        Police.PlusStar(3);
        Assert.Equal(5, Police.stars);
        Assert.True(Go("Star_5").activeSelf);
        Wait(29);
        Assert.Equal(5, Police.stars);
        Wait(1.5f);
        Assert.Equal(4, Police.stars);
        Assert.False(Go("Star_5").activeSelf);
        Police.MinusStar(9, false);
        Assert.Equal(0, Police.stars);
        Assert.False(Get<AudioSource>("Siren").isPlaying);
        Police.canStars = false;
        Do("call Walker(Clone) StatesManager ExplosionHit 999 true true");
        Police.canStars = true;
        Assert.Equal(0, Police.stars);
    }

    /// <summary>Dead walkers and dead police far away go back to their pools, each lowering its own counter.</summary>
    [Fact]
    public void DeadOnesGoBackToTheirPoolsWithCountersKept()
    {
        Begin(10);
        Police.PlusStar(2);
        Wait(5);
        GameObject walker = Out(PoolObjs.humans).First(h => h.GetComponent<StatesManager>().curState == CharState.normal);
        GameObject cop = Out(PoolObjs.polices).First(h => h.GetComponent<StatesManager>().curState == CharState.normal);
        walker.GetComponent<StatesManager>().ExplosionHit(999, false);
        cop.GetComponent<StatesManager>().ExplosionHit(999, false);
        Do("move Player 400,0,0");
        Wait(0.1f);
        Assert.False(walker.activeSelf);
        Assert.False(cop.activeSelf);
        CountersMatchPools();
    }
}
