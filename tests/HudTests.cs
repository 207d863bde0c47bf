using MyTPS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Jobs 7 and 8: the weapon menu and the HUD, sprint and stamina.</summary>
public class HudTests
{
    static void Saved(int ak)
    {
        Played();
        PlayerPrefs.SetInt("Weap11", 1);
        PlayerPrefs.SetInt("Ammo11", ak);
    }

    static bool Menu(string b)
    {
        return Get<Animator>("WeaponPanel").GetBool(b);
    }

    /// <summary>Job 7: the menu bools toggle, a weapon button equips and closes the menu; ammo text for guns, hidden for fists; bars; crosshair opened by firing, capped and fading.</summary>
    [Fact]
    public void WeaponMenuEquipsAndHudShowsAmmoBarsAndCrosshair()
    {
        Play.Start(seconds: 1, prefs: () => { Saved(45); PlayerPrefs.SetInt("Weap20", 1); PlayerPrefs.SetInt("Ammo20", 100); PlayerPrefs.SetInt("health", 50); PlayerPrefs.SetInt("armor", 25); });
        Do("tap WeaponMenu");
        Assert.True(Menu("WT"));
        Do("tap Btn_Light");
        Assert.True(Menu("LWP"));
        Do("tap Btn_Heavy");
        Assert.True(Menu("HWP") && !Menu("LWP"));
        Do("tap Weap_AK47");
        Wait(0.5f);
        Assert.False(Menu("WT") || Menu("HWP"));
        Assert.Equal("AK47", Get<StatesManager>("Player").curWeapon.w_actual.name);
        Assert.Equal("30/15", Text("AmmoText"));
        Assert.Equal(Color.white, Get<Text>("AmmoText").color);

        Do("tap WeaponMenu");
        Do("tap Weap_Fists");
        Wait(0.5f);
        Assert.Equal("", Text("AmmoText"));
        Assert.Equal(Color.clear, Get<Text>("AmmoLabel").color);
        Assert.Equal(0.125f, Get<Image>("HealthFill").fillAmount, 3);
        Assert.Equal(0.0625f, Get<Image>("ArmorFill").fillAmount, 3);

        Do("tap Weap_Minigun");
        Wait(0.5f);
        Fire(1);
        Assert.InRange(Get<Crosshair>("Crosshair").targetSpread.value.x, 150, 180);
        Assert.InRange(Get<RectTransform>("Crosshair").sizeDelta.y, 150, 180);
        Wait(6);
        Assert.InRange(Get<RectTransform>("Crosshair").sizeDelta.y, 20, 21);
    }

    /// <summary>A saved total fills the magazine first, the rest is carried; Save writes the total back.</summary>
    [Theory]
    [InlineData(45, "30/15")]
    [InlineData(10, "10/0")]
    public void AmmoLoadsFromTheSavedTotal(int total, string shown)
    {
        Play.Start(seconds: 1, prefs: () => Saved(total));
        Do("tap Weap_AK47");
        Wait(0.5f);
        Assert.Equal(shown, Text("AmmoText"));
        PlayerPrefs.SetInt("Ammo11", 0);
        PlayerManager.inst.Save(false);
        Assert.Equal(total, PlayerPrefs.GetInt("Ammo11", 0));
    }

    /// <summary>Job 8: sprinting drains stamina; at 0 sprint locks and the bar blinks until it is full again.</summary>
    [Fact]
    public void SprintDrainsStaminaAndLocksUntilFull()
    {
        Play.Start(seconds: 1, prefs: () => Saved(0));
        StatesManager p = Get<StatesManager>("Player");
        Slider bar = Get<Slider>("SprintSlider");
        Do("axis Vertical 1");
        Do("press Sprint");
        Wait(2);
        Assert.True(p.states.isRunning);
        Assert.True(Go("SprintBar").activeSelf);
        Assert.InRange(bar.value, 0.55f, 0.65f);

        Wait(3.2f);
        Assert.False(p.states.isRunning);
        float a = Get<CanvasGroup>("SprintBar").alpha;
        Wait(0.2f);
        Assert.NotEqual(a, Get<CanvasGroup>("SprintBar").alpha);
        Wait(3);
        Assert.False(p.states.isRunning);

        Do("release Sprint");
        Wait(8);
        Assert.Equal(1f, bar.value);
        Assert.False(Go("SprintBar").activeSelf);
        Do("press Sprint");
        Wait(0.5f);
        Assert.True(p.states.isRunning);
    }
}
