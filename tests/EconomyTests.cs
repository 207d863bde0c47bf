using System;
using System.Globalization;
using System.Linq;
using MyTPS;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Play;

/// <summary>Jobs 2-4: the daily gift, the ATM and the pickups, with the money rules they pay through.</summary>
public class EconomyTests
{
    static void Walk(string to)
    {
        Do("move Player " + to);
        Wait(0.6f);
    }

    /// <summary>Job 2: the day's gift is paid, the next day and today saved; day 5 wraps to 1; a second Init the same day, in another language, keeps the panel hidden.</summary>
    [Theory]
    [InlineData(1, 100, 2)]
    [InlineData(5, 1000, 1)]
    public void GiftPaysTheDayAndSavesTheNext(int day, int money, int next)
    {
        Play.Start(seconds: 2, prefs: () => { Played(); PlayerPrefs.SetInt("Day", day); });
        Assert.True(Shown("PanelGifts"));
        Assert.True(Shown("Day" + day + "_Take"));

        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Do("tap Day" + day + "_Take");
        CultureInfo.CurrentCulture = culture;
        Wait(2);
        Assert.Equal(money.ToString(), Text("MoneyText"));
        Assert.Equal(money, PlayerPrefs.GetInt("money", 0));
        Assert.Equal(next, PlayerPrefs.GetInt("Day", 0));
        Assert.Equal(DateTime.Now.ToString("D", CultureInfo.InvariantCulture), PlayerPrefs.GetString("LastGiftDate", ""));
        Assert.False(Shown("PanelGifts"));

        Assert.DoesNotContain("error", Do("call DailyGifts DailyGifts Init"));
        Assert.False(Shown("PanelGifts"));
    }

    /// <summary>Job 3: cash once, the cooldown after a restart, then shot to pieces: two drops, two stars, broken.</summary>
    [Fact]
    public void AtmPaysOnceThenWaitsAndBreaksWhenShot()
    {
        Play.Start(seconds: 2, prefs: () => { Played(); PlayerPrefs.SetInt("Weap11", 1); PlayerPrefs.SetInt("Ammo11", 120); });
        Walk("-12,0,9.3");
        Assert.Equal("Received cash +300", Text("Message"));
        Wait(1);
        Assert.Equal("300", Text("MoneyText"));

        Do("scene Game");
        Wait(2);
        Walk("-12,0,9.3");
        Assert.Matches(@"^No money on the account, wait (10m 00s|09m \d\ds)$", Text("Message"));

        Do("tap Weap_AK47");
        Walk("-12,0,2");
        Fire(2);
        Assert.True(Shown("ATMBroken"));
        Assert.False(Shown("ATMBody"));
        Assert.Equal(2, Object.FindObjectsOfType<Item>().Count(i => i.name == "MoneyDrop(Clone)"));
        Assert.Equal(2, PoliceManager.inst.stars);
        Walk("-12,0,9.3");
        Wait(0.5f);
        Assert.Matches(@"^ATM is broken, wait (60m 00s|59m \d\ds)$", Text("Message"));
    }

    /// <summary>The ATM's waits run on the wall clock from the saved start: minutes and seconds two digits each; past the wait it pays again.</summary>
    [Theory]
    [InlineData("Destroy0", 125, "ATM is broken, wait 57m 55s")]
    [InlineData("LastCash0", 535, "No money on the account, wait 01m 05s")]
    [InlineData("LastCash0", 601, "Received cash +300")]
    public void AtmCooldownFormats(string key, int secondsAgo, string message)
    {
        Play.Start(seconds: 1, prefs: Played);
        PlayerPrefs.SetString(key, (DateTime.Now.Ticks - (secondsAgo * 10 + 5) * 1000000L).ToString());
        Get<ATM>("ATM_0").Init();
        Do("move Player -12,0,9.3");
        Wait(0.1f);
        Assert.Equal(message, Text("Message"));
    }

    /// <summary>The shown money counts in shrinking steps to the real value; a loss past the balance stops at 0.</summary>
    [Fact]
    public void MoneyCountsUpInStepsAndClampsAtZero()
    {
        Play.Start(seconds: 1, prefs: () => { Played(); PlayerPrefs.SetInt("money", 5000); });
        Do("call PlayerManager PlayerManager TakeMoney 3250");
        Assert.Equal("6000", Text("MoneyText"));
        Wait(3);
        Assert.Equal("8250", Text("MoneyText"));
        Assert.Equal("8250", Text("ShopMoney"));

        Do("call PlayerManager PlayerManager TakeMoney -9000");
        Assert.Equal(0, PlayerManager.inst.money);
        Wait(3);
        Assert.Equal("0", Text("MoneyText"));
    }

    /// <summary>Job 4: a pickup reached mid-punch is taken once; ammo adds the weapon, armour and health up to their max, a star comes off, money about its value, a save point saves and moves.</summary>
    [Fact]
    public void PickupsGiveTheirEffectAndSavePointSaves()
    {
        Play.Start(seconds: 1, prefs: () => { Played(); PlayerPrefs.SetInt("health", 90); });
        StatesManager p = Get<StatesManager>("Player");
        Do("press Fire");
        Wait(0.15f);
        Walk("-12,0,15");
        Do("release Fire");
        Assert.True(Shown("Weap_AK47"));
        Walk("-8,0,15");
        Assert.Equal(25, p.curArmor);
        Walk("-4,0,15");
        Assert.Equal(100, p.curHealth);
        PoliceManager.inst.PlusStar(2);
        Walk("0,0,15");
        Assert.Equal(1, PoliceManager.inst.stars);
        Walk("4,0,15");
        Assert.InRange(PlayerManager.inst.money, 95, 104);
        Assert.False(Shown("Item_Ammo") || Shown("Item_Armor") || Shown("Item_Health") || Shown("Item_Star") || Shown("Item_Money"));

        PoliceManager.inst.MinusStar(1, false);
        Walk("144,0,0");
        Wait(1.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("SaveID", 0));
        Assert.Equal(30, PlayerPrefs.GetInt("Ammo11", 0));
        Assert.Equal(PlayerManager.inst.money, PlayerPrefs.GetInt("money", 0));
        Assert.Equal(Go("Resp_1").transform.position, p.transform.position);
    }

    /// <summary>Full health, full armour, no stars: the pickup stays; a save point while wanted only says so.</summary>
    [Fact]
    public void PickupsWithNothingToDoStayAndWantedCannotSave()
    {
        Play.Start(seconds: 1, prefs: () => { Played(); PlayerPrefs.SetInt("armor", 50); });
        Walk("-8,0,15");
        Walk("-4,0,15");
        Walk("0,0,15");
        Assert.True(Shown("Item_Armor") && Shown("Item_Health") && Shown("Item_Star"));

        PoliceManager.inst.PlusStar(1);
        Walk("-6,0,0");
        Assert.Equal("Lose your police tail to save", Text("Message"));
        Wait(1.5f);
        Assert.Null(PlayerPrefs.Raw("SaveID"));
        Assert.Equal(new Vector3(-6, 0, 0), Go("Player").transform.position);
    }
}
