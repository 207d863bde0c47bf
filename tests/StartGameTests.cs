/*
 * Starts a game from a seeded save and checks that, once the intro has run, the HUD shows the
 * saved money, health, armor and weapon, the player stands at save point 0 next to a spawned car,
 * and the first-play flag is stored as 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Job 1: starting the game loads the save into the HUD at save point 0 and plays the intro once.</summary>
public class StartGameTests
{
    [Fact]
    public void StartLoadsTheSaveAtSavePointZeroAfterTheIntro()
    {
        Play.Start(seconds: 1, prefs: () =>
        {
            PlayerPrefs.SetInt("money", 2500);
            PlayerPrefs.SetInt("health", 60);
            PlayerPrefs.SetInt("armor", 20);
            PlayerPrefs.SetInt("Weap11", 1);
            PlayerPrefs.SetInt("Ammo11", 45);
        });
        // The HUD is still hidden here because the intro is playing, so this assertion fails if
        // the save is applied before the intro ends.
        Assert.False(Go("HUD").activeSelf);
        Engine.Run(7);

        Assert.True(Go("HUD").activeSelf);
        Assert.Equal("2500", Go("MoneyText").GetComponent<Text>().text);
        // The expected fills match each saved value divided by 400: health 60 / 400 = 0.15 and
        // armor 20 / 400 = 0.05, both compared to 3 decimal places.
        Assert.Equal(0.15f, Go("HealthFill").GetComponent<Image>().fillAmount, 3);
        Assert.Equal(0.05f, Go("ArmorFill").GetComponent<Image>().fillAmount, 3);
        Assert.True(Go("Weap_AK47").activeSelf);
        Assert.False(Go("Weap_Pistol").activeSelf);
        Assert.Equal(0f, (Go("Player").transform.position - Go("Resp_0").transform.position).magnitude, 3);
        Assert.NotNull(Go("OurCar(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay", 0));
    }
}
