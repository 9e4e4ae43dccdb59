/*
 * Checks the limits behind the menu and fight flows: purchases with too little money, reward
 * amounts, story stage moves, upgrade and belt caps, first-run shop seeding, a finished story and
 * pausing around rewarded ads. Each case sets prefs first, then checks that guarded values did not
 * move or moved by the expected amount.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void TooLittleMoneyChangesNothing()
    {
        PlayerPrefs.SetInt("money", 50);
        Run("call MenuManager _ChangeNinja 2", "call MenuManager _TryToBuyNinja", "call MenuManager _ChangeNinja -1",
            "call MenuManager _TryToBuyUpgrade true", "call MenuManager _TryToBuyBelt", "call MenuManager ChangeKimono 1",
            "call MenuManager _TryToBuySkinKimono", "call MenuManager _ChangeLocation 1", "call MenuManager _TryToBuyLocation");
        // None of the purchases goes through at 50 money. Missing keys read as 0, and ninja 1's HP
        // stays at its starting value of 1.
        Assert.Equal(50, Pref("money"));
        Assert.Equal(new[] { 0, 1, 0, 0, 0 }, new[] { Pref("openninja2"), Pref("stats_ninja_hp_1"), Pref("beltlevel1"), Pref("kimono11"), Pref("openlocation1") });
    }

    [Fact]
    public void RewardsAreRoundedDownToTens()
    {
        PlayerPrefs.SetInt("hp_enemy", 1);
        PlayerPrefs.SetInt("damagemultiplier_enemy", 2);
        // An enemy with HP 1 and multiplier 2 gives 30 for a loss and 130 for a win, both
        // multiples of ten. Only the loss offers the Rewardlose button.
        Run("load location1", "end 0 100");
        Assert.Equal("30", Text("scoretext"));
        Assert.True(Active("Rewardlose"));
        Run("load location1", "end 100 0");
        Assert.Equal("130", Text("scoretext"));
        Assert.False(Active("Rewardlose"));
    }

    /// <summary>
    /// A win moves stage 2 to 3, while stage 7 stays at the maximum of 7. A loss sends the story
    /// back to stage 0 unless GotoMenu gets true, which keeps stage 2.
    /// </summary>
    [Theory]
    [InlineData(2, "end 100 0", "call GameController GotoMenu", 3)]
    [InlineData(7, "end 100 0", "call GameController GotoMenu", 7)]
    [InlineData(2, "end 0 100", "call GameController GotoMenu", 0)]
    [InlineData(2, "end 0 100", "call GameController GotoMenu true", 2)]
    public void TheStoryStageMovesOnWithAWinAndBackWithALoss(int stage, string end, string leave, int next)
    {
        PlayerPrefs.SetInt("storymod", 1);
        PlayerPrefs.SetInt("stageinstory", stage);
        PlayerPrefs.SetInt("maxstageinstory", 7);
        Run("load location1", end, leave);
        Assert.Equal(next, Pref("stageinstory"));
    }

    [Fact]
    public void UpgradesStopAtTheNinjasCaps()
    {
        PlayerPrefs.SetInt("money", 1000);
        // HP 3 is ninja 1's cap, so its buy button is hidden and an HP buy charges nothing. Damage
        // multiplier 5 is also a cap and hides BTN_BuyBoom.
        PlayerPrefs.SetInt("stats_ninja_hp_1", 3);
        Run("call MenuManager _ChangeNinja 1");
        Assert.False(Active("BTN_BuyHP"));
        Assert.True(Active("BTN_BuyBoom"));
        Run("call MenuManager _TryToBuyUpgrade true");
        Assert.Equal(1000, Pref("money"));
        Assert.Equal(2, Pref("stats_ninja_damagemultiplier_1"));
        PlayerPrefs.SetInt("stats_ninja_damagemultiplier_1", 5);
        Run("call MenuManager _TryToBuyUpgrade false");
        Assert.Equal(1000, Pref("money"));
        Assert.False(Active("BTN_BuyBoom"));
        Run("call MenuManager _ChangeNinja 1");
        Assert.False(Active("BTN_BuyHP"));
    }

    [Fact]
    public void NoBeltIsSoldPastTheCap()
    {
        PlayerPrefs.SetInt("money", 1000);
        // At belt level 8 nothing is sold: there is no ad, no charge, and the level stays the
        // same.
        PlayerPrefs.SetInt("beltlevel0", 8);
        Assert.DoesNotContain("Interstitial", Run("call MenuManager _TryToBuyBelt"));
        Assert.Equal(1000, Pref("money"));
        Assert.Equal(8, Pref("beltlevel0"));
    }

    [Fact]
    public void TheShopIsSeededOnTheFirstRunOnly()
    {
        // The first run seeds ninja 8 with HP 4, multiplier 4 and belt 2, and ninja 6 with belt 2,
        // but writes no HP for ninja 0. A later menu load keeps the changed value of 7.
        Assert.Equal(new[] { 4, 4, 2, 2 }, new[] { Pref("stats_ninja_hp_8"), Pref("stats_ninja_damagemultiplier_8"), Pref("beltlevel8"), Pref("beltlevel6") });
        Assert.False(PlayerPrefs.HasKey("stats_ninja_hp_0"));
        PlayerPrefs.SetInt("stats_ninja_hp_8", 7);
        Run("load menu");
        Assert.Equal(7, Pref("stats_ninja_hp_8"));
    }

    [Fact]
    public void AFinishedStoryShowsEveryStageAndNoFight()
    {
        // Stage 8 lies past the last button, 7, so every stage is shown but none can be played,
        // and click shows no enemy.
        PlayerPrefs.SetInt("stageinstory", 8);
        Run("call MenuManager UpdateStoryinfo", "call MenuManager click");
        Assert.False(Active("fight"));
        Assert.True(Active("StoryButtons7"));
        Assert.False(Find("StoryButtons7").GetComponent<Button>().interactable);
        Assert.Equal("", Text("EnemyName"));
    }

    [Fact]
    public void ARewardedAdPausesWhileShownAndKeepsAPause()
    {
        // While the ad runs, time scale and volume drop to 0 and then return to 1. If the game was
        // already paused, the time scale stays 0 while the volume still returns to 1. Two ads pay
        // 100 each, giving 200.
        Assert.Contains("time scale 0, volume 0", Run("reward 0", "seconds 2"));
        Assert.Equal(1, Time.timeScale);
        Time.timeScale = 0;
        Run("reward 0", "seconds 2");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(200, Pref("money"));
    }
}
