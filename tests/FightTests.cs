/*
 * Plays fights started from the menu through to the result screen and checks what each way out
 * does with money, counters, the story stage and the loaded level. _Fight loads the fight scene
 * and "end" sets the result, where end 100 0 is scored as a win and end 0 100 as a loss.
 * GameController calls then leave the result screen. The last tests cover outfit materials on both
 * fighters, the shadow, pause, touch input and reload.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : GameTest
{
    [Fact]
    public void TheResultScreenPaysAndMovesTheWinRate()
    {
        string said = Run("call MenuManager _Fight", "end 100 0");
        Assert.Equal("You Win", Text("winText"));
        Assert.Equal("120", Text("scoretext"));
        Assert.Equal("Battle: 1", Text("battlecount"));
        Assert.Equal(1, Pref("WinCount"));
        Assert.Contains("Interstitial ad shown", said);
        GameController result = Script<GameController>();
        // The win rate slider still reads 0 after 1.5 seconds and reaches 1 by 3.5 seconds, so it
        // moves over time rather than being set when the result appears.
        Run("seconds 1.5");
        Assert.Equal(0, result.clanwarSlider.value);
        Run("seconds 2");
        Assert.Equal(1, result.clanwarSlider.value, 3);
    }

    [Fact]
    public void LeavingTheResultBanksTheMoney()
    {
        PlayerPrefs.SetInt("money", 300);
        Run("call MenuManager _Fight", "end 100 0", "call GameController Replay");
        // The 120 won is banked only on leaving: 300 + 120 = 420. Replay counts a second fight and
        // loads scene 1 again.
        Assert.Equal(420, Pref("money"));
        Assert.Equal(2, Pref("fightcount"));
        Assert.Equal(1, Application.loadedLevel);
        Run("end 0 100");
        Assert.False(Active("InputRig"));
        Run("call GameController ResumeGame");
        Assert.True(Find("TouchCanvas").GetComponent<Canvas>().enabled && Active("TouchCanvas"));
        Run("call GameController revive");
        // revive costs 250 and still pays the 30 of a loss: 420 - 250 + 30 = 200. It then returns
        // to menu scene 0.
        Assert.Equal(420 - 250 + 30, Pref("money"));
        Assert.Equal(0, Application.loadedLevel);
        Run("call MenuManager _Fight", "end 100 0", "call GameController GotoMenu");
        Assert.Equal(0, Application.loadedLevel);
        // The next win adds 120 to the 200 left, giving the 320 shown in the menu.
        Assert.Equal("320", Text("Text_Money"));
    }

    [Fact]
    public void ARewardedAdSkipsTheBattle()
    {
        PlayerPrefs.SetInt("stageinstory", 3);
        Run("call MenuManager Backfromstory false", "call MenuManager _Fight", "end 0 100", "click Rewardlose", "seconds 2");
        Assert.Equal(0, Application.loadedLevel);
        // After a loss and the rewarded button, the stage stays at 3 instead of dropping back. The
        // 30 loss reward is paid from a start of no money.
        Assert.Equal(3, Pref("stageinstory"));
        Assert.Equal(30, Pref("money"));
    }

    [Fact]
    public void TheFightersWearTheEquippedOutfitsAndTheEnemySkin()
    {
        PlayerPrefs.SetInt("money", 500);
        // The belt purchase needs the 500 set above.
        Run("call MenuManager _SelectNinja", "call MenuManager ChangeKimono 2", "call MenuManager SelectKimono",
            "call MenuManager ChangePants 1", "call MenuManager SelectPants", "call MenuManager ChangeGloves 3", "call MenuManager SelectGloves",
            "call MenuManager _TryToBuyBelt", "call MenuManager GenerateEnemy 3", "call MenuManager _Fight");
        PlayerMesh player = GameObject.Find("Player1").GetComponent<PlayerMesh>(), enemy = GameObject.Find("Player2").GetComponent<PlayerMesh>();
        // Slots 2 and 3 show the kimono and pants chosen above, 2 and 1, and the gloves take 3.
        Assert.Equal(new[] { "materials1", "blank", "materials2", "materials1" }, Materials(player.personsMeshKimono));
        Assert.Equal("materials3", player.personsMeshGloves.material.name);
        // The enemy skin is built from GlobalStack.selectenemycustom after the fight loads, so the
        // test does not depend on which skin was picked.
        string skin = "materials" + GlobalStack.selectenemycustom;
        Assert.Equal(new[] { "materials1", "blank", skin, skin }, Materials(enemy.personsMeshKimono));
        Assert.Equal(skin, enemy.personsMeshBondage.material.name);
    }

    [Fact]
    public void TheShadowFollowsThePlayerOnTheFloor()
    {
        Run("call MenuManager _Fight");
        GameObject.Find("Player1").transform.position = new Vector3(3, 1, 4);
        Run("frames 1");
        // After one frame the shadow keeps the player's x and z but sits at height 0.05 instead of
        // the player's 1.
        Assert.Equal("(3, 0.05, 4)", GameObject.Find("Shadow").transform.position.ToString());
    }

    [Fact]
    public void TheZKeyTogglesThePause()
    {
        Run("call MenuManager _Fight", "key Z");
        Assert.Equal(0, Time.timeScale);
        Run("key Z");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ATouchButtonIsHandedToTheFightEngine()
    {
        Assert.Contains("UFE input: Punch", Run("call MenuManager _Fight", "call AbstractButtonHandler SetDown Punch"));
    }

    [Fact]
    public void ReloadBuildsTheLevelAgainAndKeepsItself()
    {
        Run("call MenuManager _Fight");
        GameObject player = GameObject.Find("Player1"), reload = Script<RELOAD>().gameObject;
        Run("call RELOAD Reload");
        // The null checks use Unity's overload, which is true for a destroyed object: the old
        // player is gone, a new one exists, and the RELOAD object itself survives in scene 1.
        Assert.True(player == null);
        Assert.True(GameObject.Find("Player1") != null);
        Assert.False(reload == null);
        Assert.Equal(1, Application.loadedLevel);
    }
}
