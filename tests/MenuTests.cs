/*
 * Drives the main menu through MenuManager and Helper calls and checks what the menu shows and
 * what it writes to prefs and GlobalStack. Browsing calls step through ninjas, outfits and
 * locations. The _TryToBuy calls spend the money pref and record ownership in keyed prefs.
 * Selections store the choice and switch panels. The last tests cover story mode, fight setup and
 * the rewarded coin ad.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void OpeningTheMenuLoadsTheSavedState()
    {
        // The six prefs are set first, and the menu is loaded again so it reads them.
        foreach (var (key, value) in new[] { ("money", 500), ("ninja_player", 2), ("WinCount", 3), ("fightcount", 4), ("location", 2), ("storymod", 1) })
            PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetString("CharName2", "Taka");
        Run("load menu");
        Assert.Equal("500", Text("Text_Money"));
        Assert.Equal("Taka", Text("CharacterName"));
        Assert.True(Active("Model_Ninja2"));
        // The slider reads 0.75, which matches 3 wins over 4 fights.
        Assert.Equal(0.75f, Script<MenuManager>().clanWarSlider.value);
        Assert.True(Active("LocationName2"));
        Assert.True(Active("Panel_Storymode"));
        Assert.False(Active("Panel_Welcome"));
    }

    [Fact]
    public void BrowsingShowsEachNinja()
    {
        Run("call MenuManager _ChangeNinja 2");
        Assert.Equal("Hiro", Text("CharacterName"));
        Assert.Equal("200", Text("Text_NinjaCost"));
        Assert.True(Active("BTN_BuyNinja"));
        Assert.False(Active("BTN_SelectNinja"));
        // The HP bar shows 3 * 0.125 = 0.375 for this ninja.
        Assert.Equal(3 * 0.125f, Find("Bar_HP").GetComponent<Image>().fillAmount);
        // The list index is moved first and the entry is then picked by number; the pair is
        // repeated with -1 and 1 further down.
        Run("call MenuManager _ChangeNinjaListindex 1", "call MenuManager _ChangeNinjaByNum 2");
        Assert.Equal("Jiro", Text("CharacterName1"));
        Assert.Equal(Color.green, Find("buttonSelectMimja8").GetComponent<Image>().color);
        Run("call MenuManager _ChangeNinjaListindex -1", "call MenuManager _ChangeNinjaByNum 1");
        Assert.True(Active("BTN_SelectNinja"));
        Assert.True(Active("BTN_BuyHP"));
        Run("call MenuManager _ChangeNinja -2");
        Assert.Equal("Jiro", Text("CharacterName"));
        Run("call MenuManager _ChangeNinja 1");
        Assert.True(Active("Model_Ninja0"));
    }

    [Fact]
    public void BuyingANinjaOpensItAndShowsAnAdAtMostOnceAMinute()
    {
        PlayerPrefs.SetInt("money", 500);
        // Letting 61 seconds pass first allows an interstitial on the first purchase. The second
        // purchase follows at once and shows none. Prices: 500 - 200 = 300, then 300 - 230 = 70.
        string said = Run("seconds 61", "call MenuManager _ChangeNinja 2", "call MenuManager _TryToBuyNinja");
        Assert.Equal(300, Pref("money"));
        Assert.Equal(1, Pref("openninja2"));
        Assert.True(Active("BTN_SelectNinja"));
        Assert.Contains("Player buyed ninja 2", said);
        Assert.Contains("Interstitial ad shown", said);
        said = Run("call MenuManager _ChangeNinja 1", "call MenuManager _TryToBuyNinja");
        Assert.Equal(70, Pref("money"));
        Assert.DoesNotContain("Interstitial", said);
    }

    [Fact]
    public void UpgradesRaiseHpAndDamage()
    {
        PlayerPrefs.SetInt("money", 500);
        // Ninja 1 starts at HP 1 and damage multiplier 2. The HP upgrade costs 90 (500 to 410) and
        // the damage upgrade costs 110 (410 to 300), and each raises its level by one.
        Run("call MenuManager _ChangeNinja 1", "call MenuManager _TryToBuyUpgrade true");
        Assert.Equal(2, Pref("stats_ninja_hp_1"));
        Assert.Equal(410, Pref("money"));
        Run("call MenuManager _TryToBuyUpgrade false");
        Assert.Equal(3, Pref("stats_ninja_damagemultiplier_1"));
        Assert.Equal(300, Pref("money"));
        Assert.Equal("300", Text("Text_Money"));
    }

    [Fact]
    public void ABeltCostsThePriceOfTheNextBelt()
    {
        PlayerPrefs.SetInt("money", 500);
        // Shop seeding starts ninja 8 at belt level 2, so this buys level 3 for 200, sets
        // GlobalStack.beltlevel and shows an ad.
        string said = Run("call MenuManager _ChangeNinja 8", "call MenuManager _TryToBuyBelt");
        Assert.Equal(3, Pref("beltlevel8"));
        Assert.Equal(300, Pref("money"));
        Assert.Equal(3, GlobalStack.beltlevel);
        Assert.Contains("Interstitial ad shown", said);
    }

    [Fact]
    public void OutfitsArePreviewedBoughtPerNinjaAndEquipped()
    {
        PlayerPrefs.SetInt("money", 500);
        // The Change calls only preview materials on model 0's renderers and charge nothing.
        // Stepping pants back by one from the start shows materialsM4 in slot 3.
        Run("call MenuManager ChangeKimono 1", "call MenuManager ChangePants -1", "call MenuManager ChangeBondage 1", "call MenuManager ChangeGloves 1");
        Assert.Equal("materialsM1", Material("personsMeshKimono0", 2));
        Assert.Equal("materialsM4", Material("personsMeshKimono0", 3));
        Assert.Equal("materialsM1", Material("personsMeshBondage0", 0));
        Assert.Equal("materialsM1", Material("personsMeshGloves0", 0));
        Assert.Equal("100", Text("textCosts1"));
        // The ownership key is the kimono index followed by the ninja index, so kimono 1 on ninja
        // 0 is kimono10. Buying costs 100 and the price label turns to Purchased.
        Run("call MenuManager _TryToBuySkinKimono", "call MenuManager SelectKimono");
        Assert.Equal(400, Pref("money"));
        Assert.Equal(1, Pref("kimono10"));
        Assert.Equal("Purchased", Text("textCosts1"));
        Assert.Equal(1, GlobalStack.selectkimono);
        // Moving to another kimono and then calling SetSelected puts the equipped kimono, 1, back
        // in slot 2.
        Run("call MenuManager ChangeKimono 1", "call MenuManager SetSelected");
        Assert.Equal("materialsM1", Material("personsMeshKimono0", 2));
        // ChangeKimono 0 shows the current kimono again. It is unpaid on ninja 2 and still owned
        // on ninja 0, so ownership is kept per ninja.
        Run("call MenuManager _ChangeNinja 2", "call MenuManager ChangeKimono 0");
        Assert.Equal("100", Text("textCosts1"));
        Run("call MenuManager _ChangeNinja -2", "call MenuManager ChangeKimono 0");
        Assert.Equal("Purchased", Text("textCosts1"));
    }

    [Fact]
    public void ChoosingTheNinjaOpensTheNextPanel()
    {
        // With window 0 set, selecting opens the location panel. After Backfromstory false, the
        // same selection opens the story panel.
        Run("call MenuManager _ChangeNinja 1", "call MenuManager _SetWindowAfterNinjaSelect 0", "call MenuManager _SelectNinja");
        Assert.Equal(1, Pref("ninja_player"));
        Assert.Equal(1, GlobalStack.selectperson);
        Assert.False(Active("Panel_NinjaSelect"));
        Assert.True(Active("Panel_LocationSelect"));
        Run("call MenuManager Backfromstory false", "call MenuManager _SelectNinja");
        Assert.True(Active("Panel_Storymode"));
    }

    [Fact]
    public void LocationsAreBrowsedBoughtAndSelected()
    {
        // Location 1 costs 1000, leaving 500 of 1500. Once it is bought, the select button
        // replaces the buy button, and selecting stores the location in the pref.
        PlayerPrefs.SetInt("money", 1500);
        Run("call MenuManager _ChangeLocation 1");
        Assert.True(Active("LocationName1"));
        Assert.Equal("1000", Text("Text_LocationCost"));
        Assert.True(Active("BTN_BuyLocation"));
        Run("call MenuManager _TryToBuyLocation", "call MenuManager _SelectLocation");
        Assert.Equal(500, Pref("money"));
        Assert.True(Active("BTN_SelectLocation"));
        Assert.Equal(1, Pref("location"));
        // With an argument, _SelectLocation sets GlobalStack.selectedlocal directly and shows that
        // location's name.
        Run("call MenuManager _SelectLocation 3");
        Assert.Equal(3, GlobalStack.selectedlocal);
        Assert.True(Active("LocationName3"));
    }

    [Fact]
    public void StoryModePlaysTheCurrentStage()
    {
        // SetDiff 3 shows Hard and marks levelbuttons2, so difficulty 3 maps to button index 2.
        Run("call MenuManager Backfromstory false", "call Helper SetDiff 3", "call Helper SetStart");
        Assert.Equal(1, Pref("storymod"));
        Assert.Equal("Hard", Text("leveltext"));
        Assert.Equal("selected", Find("levelbuttons2").GetComponent<Image>().sprite.name);
        PlayerPrefs.SetInt("stageinstory", 2);
        Run("call MenuManager UpdateStoryinfo");
        // At stage 2, the earlier button 1 is not interactable. Buttons 2 to 7 and fight are
        // shown, button 8 is not, and the list content sits at y -200.
        Assert.False(Find("StoryButtons1").GetComponent<Button>().interactable);
        Assert.True(Active("StoryButtons2") && Active("StoryButtons7") && Active("fight"));
        Assert.False(Active("StoryButtons8"));
        Assert.Equal(-200, Find("content").transform.localPosition.y);
        Run("call MenuManager click");
        Assert.Equal("Daichi", Text("EnemyName"));
        Assert.Equal(2, GlobalStack.selectedlocal);
        // click sets the stage's enemy and location, and click2 resets the story to stage 0.
        Run("call MenuManager click2");
        Assert.Equal(0, Pref("stageinstory"));
    }

    [Fact]
    public void TheFightIsSetUpAndLoaded()
    {
        Run("call MenuManager GenerateEnemy");
        // Without an argument, the enemy is drawn from 1 to 8 and its panel is shown; with 4 it is
        // Yuki.
        Assert.InRange(GlobalStack.selectenemy, 1, 8);
        Assert.True(Active("FightScreen_EnemyNinjas" + GlobalStack.selectenemy));
        Run("call MenuManager GenerateEnemy 4", "call MenuManager SetFightScreen", "call MenuManager _ChangeEnemyLevel 2");
        Assert.Equal("Yuki", PlayerPrefs.GetString("EnemyName"));
        Assert.Equal("Fight: 1", Text("Text_EnemyLevel"));
        Run("call MenuManager Back");
        Assert.False(Active("FightScreen_EnemyNinjas4"));
        Assert.True(Active("Panel_LocationSelect"));
        Run("call MenuManager _SelectLocation 2", "call MenuManager _Fight");
        // The scene index is the location plus 1: location 2 loads scene 3, as location 0 loads
        // scene 1 in the fight tests. hp_enemy, ninja_enemy and fightcount are written on the way
        // in.
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(3, Pref("hp_enemy"));
        Assert.Equal(4, Pref("ninja_enemy"));
        Assert.Equal(1, Pref("fightcount"));
    }

    [Fact]
    public void ARewardedAdGivesCoins()
    {
        // reward 0 disables the button while the ad runs. Two seconds later 100 coins are paid,
        // the button works again and the GBNHZshowReward object is destroyed.
        Run("reward 0");
        Assert.False(Find("RewardButton").GetComponent<Button>().interactable);
        Run("seconds 2");
        Assert.Equal(100, Pref("money"));
        Assert.Equal("100", Text("Text_Money"));
        Assert.True(Find("RewardButton").GetComponent<Button>().interactable);
        Assert.True(Script<GBNHZshowReward>() == null);
    }
}
