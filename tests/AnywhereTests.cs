/*
 * Checks game behaviour that belongs to no single screen: the ad objects, the YouTube button, the
 * resizer, the saved ninja choice and the rig copying tools. Each test drives the game through Run
 * commands from the fresh state that GameTest builds, then reads objects, prefs and GlobalStack.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AnywhereTests : GameTest
{
    [Fact]
    public void AdsAreSwitchedOnSkippingEmptySlots()
    {
        Assert.True(Active("Ad1") && Active("Ad2"));
    }

    [Fact]
    public void TheYouTubeButtonOpensTheChannel()
    {
        Assert.Contains("Open URL: https://www.youtube.com/channel/", Run("call ButtonYouTube OpenUrlYouTube"));
    }

    [Fact]
    public void TheResizerStretchesXByScreenAspectOverDesignAspect()
    {
        // The third argument rounds both sides to three decimals. The object starts at x 400 and
        // must read 300 after the width becomes 1440 and U is pressed.
        Assert.Equal(400, Find("Stretched300").transform.position.x, 3);
        Screen.width = 1440;
        Run("key U");
        Assert.Equal(300, Find("Stretched300").transform.position.x, 3);
    }

    [Fact]
    public void TheSelectedNinjaIsSavedOnQuitAndLoadedByTheMenu()
    {
        // The pref is written on quit. The second half then stores a different value, 5, so the
        // menu load is shown to read the pref rather than keep the 1 chosen here.
        Run("call MenuManager _ChangeNinja 1", "call MenuManager _SelectNinja", "quit");
        Assert.Equal(1, Pref("selectperson"));
        PlayerPrefs.SetInt("selectperson", 5);
        Run("load menu");
        Assert.Equal(5, GlobalStack.selectperson);
    }

    [Fact]
    public void CreateNewCharacterPutsTheHitBoxesOnTheCopysBones()
    {
        Run("load rig", "call CreateNewCharacter CopyHitBoxes");
        HitBox[] copied = GameObject.Find("CopyRig1").GetComponent<HitBoxesScript>().hitBoxes;
        Assert.Equal(new[] { "Hips", "Spine", "Head" }, copied.Select(h => h.position.name));
        Assert.All(copied, h => Assert.Equal("CopyRig1", h.position.parent.name));
        Assert.All(Find("OriginalRig").GetComponent<HitBoxesScript>().hitBoxes, h => Assert.Equal("OriginalRig", h.position.parent.name));
        // ReplaceMoves is checked only by the marker text it prints.
        Assert.Contains("rabotaet", Run("call CreateNewCharacter ReplaceMoves"));
    }

    [Fact]
    public void ChangerBoneFlagsRunOnceAndClear()
    {
        Run("load rig", "set ChangerBone copynow true");
        ChangerBone changer = Script<ChangerBone>();
        // Setting the flag runs the copy and the flag reads false afterwards, so one set gives one
        // copy.
        Assert.False(changer.copynow);
        Assert.Equal("CopyRig1", Find("CopyRig1").GetComponent<HitBoxesScript>().hitBoxes[0].position.parent.name);
        Run("set ChangerBone copyListnow true");
        // After the list copy, Active no longer finds CopyRig1, yet Find still reaches it below;
        // hit box 2 of each rig keeps its own rig as parent.
        Assert.False(changer.copyListnow || Active("CopyRig1"));
        Assert.Equal("CopyRig2", Find("CopyRig2").GetComponent<HitBoxesScript>().hitBoxes[2].position.parent.name);
        Assert.Equal("CopyRig1", Find("CopyRig1").GetComponent<HitBoxesScript>().hitBoxes[2].position.parent.name);
        Assert.Equal("OriginalRig", Find("OriginalRig").GetComponent<HitBoxesScript>().hitBoxes[2].position.parent.name);
        Run("set ChangerBone domeperfect true");
        Assert.False(changer.domeperfect);
        // The third move slot stays empty, hence the null-safe name lookup.
        Assert.Equal(new[] { "Punch", "Kick", null }, changer.moveInfo.Select(m => m?.name));
    }
}
