/*
 * These tests cover the main menu: the first-run path through help to the hero screen, paging
 * through help, the hero list and the two test buttons. They also check the OnGUI overlay. Each
 * test drives the menu with keys and checks the screens shown, the selected button, PlayerPrefs
 * and the log.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstRunChuzhengOpensHelpAndLeavingItGrantsTwoShieldsThenHeroScreen()
    {
        // With empty PlayerPrefs num1 is 0, so the first Enter opens help rather than the hero
        // screen. Leaving help grants two shields, sets num1 and shows "护盾*2" above the hero
        // screen; the next Enter closes that tip.
        Press(KeyCode.Return);
        Assert.True(IsShown(UIManager.instance.UIHelp));

        Press(KeyCode.Return);
        Assert.False(IsShown(UIManager.instance.UIHelp));
        Assert.True(IsShown(UIManager.instance.UIRole));
        Assert.Equal(2, PlayerPrefs.GetInt("shield"));
        Assert.NotEqual(0, PlayerPrefs.GetInt("num1"));
        Assert.Contains("护盾*2", ShownTexts());

        Press(KeyCode.Return);
        Assert.DoesNotContain("护盾*2", ShownTexts());
        Assert.Equal("Button0", Selected);
        AssertCleanLog();
    }

    [Fact]
    public void HelpPagesShowTheirImageAndArrowsAndEnterGoesBack()
    {
        // A nonzero num1 skips the first-run help.
        PlayerPrefs.SetInt("num1", 123);
        SelectByArrows("Button_bangzhu");
        Press(KeyCode.Return);
        Transform help = Screen(UIManager.instance.UIHelp);
        Assert.True(help.gameObject.activeInHierarchy);
        Assert.Equal("Button_1", Selected);

        Press(KeyCode.RightArrow);
        Assert.Equal("Button_2", Selected);
        Assert.True(help.Find("Button_2/Image2").gameObject.activeSelf);
        Assert.False(help.Find("Button_1/Image1").gameObject.activeSelf);
        // The left arrow indicator appears once past page 1. On page 5 the right arrow indicator
        // is hidden.
        Assert.True(help.Find("Panel_jiantou/Image_l").gameObject.activeSelf);

        SelectByArrows("Button_5");
        Assert.True(help.Find("Button_5/Image5").gameObject.activeSelf);
        Assert.False(help.Find("Panel_jiantou/Image_r").gameObject.activeSelf);

        Press(KeyCode.Return);
        Assert.False(help.gameObject.activeInHierarchy);
        AssertOnMainMenu();
        AssertCleanLog();
    }

    [Fact]
    public void HeroScreenShowsEachHeroWithLockMaskAndFanhuiGoesBack()
    {
        PlayerPrefs.SetInt("num1", 123);
        Press(KeyCode.Return);
        Transform role = Screen(UIManager.instance.UIRole);
        Transform slots = role.Find("Image_renwuxuanze/Scroll View/Viewport/Content");
        Assert.Equal("Button0", Selected);
        Assert.Equal("勇者", TextOf(role, "jiaosemingcheng/Text (3)"));
        // Hero 0 is unlocked and has no mask. Button2 is masked as locked and shows the hero3
        // model in place of hero1.
        Assert.False(slots.Find("Button0/mask").gameObject.activeSelf);

        SelectByArrows("Button2");
        Assert.Equal("魔法师", TextOf(role, "jiaosemingcheng/Text (3)"));
        Assert.Equal("会一点小魔法的学徒，喜欢收集金币。", TextOf(role, "Image_miaoshu/Image/Text (1)"));
        Assert.True(role.Find("panel_jiaose/roleList/hero3").gameObject.activeSelf);
        Assert.False(role.Find("panel_jiaose/roleList/hero1").gameObject.activeSelf);
        Assert.True(slots.Find("Button2/mask").gameObject.activeSelf);

        SelectByArrows("Button_fanhui");
        Press(KeyCode.Return);
        Assert.False(role.gameObject.activeInHierarchy);
        AssertOnMainMenu();
        AssertCleanLog();
    }

    [Fact]
    public void TestButtonsSaveCoinsAndScoreThenClearEverything()
    {
        // Button_addShield must store 5634 coins and an 8756 high score. Button_add must then
        // reset both to 0.
        SelectByArrows("Button_addShield");
        Press(KeyCode.Return);
        Assert.Equal(5634, PlayerPrefs.GetInt("coin"));
        Assert.Equal(8756, PlayerPrefs.GetInt("highscore"));
        Assert.Contains("添加金币和分数,重新运行", ShownTexts());

        Press(KeyCode.Return);
        SelectByArrows("Button_add");
        Press(KeyCode.Return);
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
        Assert.Equal(0, PlayerPrefs.GetInt("highscore"));
        Assert.Contains("清空所有,重新运行", ShownTexts());
        AssertCleanLog();
    }

    [Fact]
    public void OverlayShowsFpsResolutionAndDpi()
    {
        Run(30);
        var labels = new List<string>();
        foreach (var label in Host.GuiLabels) labels.Add(label.Value);
        Assert.Contains("分辨率: 1280 X 720", labels);
        Assert.Contains("D P I: 96", labels);
        string fps = labels.Find(l => l.StartsWith("FPS: "));
        // After 30 frames the FPS label must read between 28 and 31, next to the fixed resolution
        // and DPI lines.
        Assert.InRange(int.Parse(fps.Substring(5)), 28, 31);
    }
}
