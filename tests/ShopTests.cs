/*
 * Drives the hero-unlock popup and the shop screen with keyboard presses on a started player. Each
 * test checks the text of named UI children and the values saved in PlayerPrefs. PlayerPrefs are
 * seeded before StartPlayer so the menus read those values at start, then SelectByArrows and Press
 * move focus and confirm, and every test ends with AssertCleanLog.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void LockedHeroUnlocksWithCoinsAndMoneyUnlockFailsUnpaid()
    {
        PlayerPrefs.SetInt("num1", 123);
        PlayerPrefs.SetInt("coin", 600);
        StartPlayer();
        // Opened before the first press so that every stats line sent during both unlock attempts,
        // including the failed money purchase, lands in stats.Text.
        using var stats = new StatsServerLines();
        Press(KeyCode.Return);
        Transform slots = Screen(UIManager.instance.UIRole).Find("Image_renwuxuanze/Scroll View/Viewport/Content");
        Transform hint = Screen(UIManager.instance.UIRoleHint);

        SelectByArrows("Button2");
        Press(KeyCode.Return);
        Assert.True(hint.gameObject.activeInHierarchy);
        // The popup shows the balance of 600 beside the price of 500, so a coin unlock is
        // affordable and Button_goumai starts focused.
        Assert.Equal("600", TextOf(hint, "Panel_jinbigoumai/Image/Text_jinbi"));
        Assert.Equal("500", TextOf(hint, "Panel_jinbigoumai/Text_goumai/Text_zu"));
        Assert.Equal("Button_goumai", Selected);

        Press(KeyCode.Return);
        // Confirming spends the price, so 600 minus 500 leaves 100 coins saved, and the test
        // expects player3 to read 0 afterwards.
        Assert.Equal(100, PlayerPrefs.GetInt("coin"));
        Assert.Equal(0, PlayerPrefs.GetInt("player3"));
        Assert.Contains("魔法师", ShownTexts());
        Press(KeyCode.Return);
        Wait(1.1f);
        Assert.False(slots.Find("Button2/mask").gameObject.activeSelf);

        SelectByArrows("Button3");
        Press(KeyCode.Return);
        // Button3 carries a money price of 20 rather than coins. Confirming it here is expected to
        // fail, send buyHeroFromRole_Fail and leave player4 at 1.
        Assert.Equal("20", TextOf(hint, "Panel_rmbgoumai/Text_goumai/Text_bi"));
        Press(KeyCode.Return);
        Assert.Contains("兑换失败", ShownTexts());
        Assert.Contains("item=buyHeroFromRole_Fail", stats.Text);
        Assert.Equal(1, PlayerPrefs.GetInt("player4"));
        AssertCleanLog();
    }

    [Fact]
    public void ShopListsHeroesBuysShieldsWithCoinsFailsMoneyPackAndGoesBack()
    {
        // 150 coins covers one shield pack, and the balance is read on screen both before and
        // after spending.
        PlayerPrefs.SetInt("coin", 150);
        StartPlayer();
        SelectByArrows("Button_shop");
        Press(KeyCode.Return);
        Transform shop = Screen(UIManager.instance.UIShop);
        Transform heroes = shop.Find("Panel_jiaose/Scroll View/Viewport/Content");
        Assert.Equal("Button_jiaose", Selected);
        // Prices take several forms: Button0 is a gift and already owned (mask2 active), Button2
        // costs coins, Button3 money and Button10 points.
        Assert.Equal("系统赠送", TextOf(heroes, "Button0/jiage/Text"));
        Assert.Equal("500", TextOf(heroes, "Button2/jiage/Text"));
        Assert.Equal("20元", TextOf(heroes, "Button3/jiage/Text"));
        Assert.Equal("3000积分", TextOf(heroes, "Button10/jiage/Text"));
        Assert.True(heroes.Find("Button0/mask2").gameObject.activeSelf);
        Assert.False(heroes.Find("Button2/mask2").gameObject.activeSelf);
        Assert.Equal("150", TextOf(shop, "Image_huobiA/Text_a"));

        // RightArrow moves from the tab into the hero list onto an owned hero, so Return only
        // raises the already-owned message, which the next Return closes.
        Press(KeyCode.RightArrow, KeyCode.Return);
        Assert.Contains("已经拥有该角色了。", ShownTexts());
        Press(KeyCode.Return);

        SelectByArrows("Button_libao");
        // The second Return confirms the pack, so 150 coins drop to 50 and the shield count
        // reaches 2, both in PlayerPrefs and in the header texts.
        Press(KeyCode.RightArrow, KeyCode.Return, KeyCode.Return);
        Assert.Equal(50, PlayerPrefs.GetInt("coin"));
        Assert.Equal(2, PlayerPrefs.GetInt("shield"));
        Assert.Equal("50", TextOf(shop, "Image_huobiA/Text_a"));
        Assert.Equal("2", TextOf(shop, "Image_hudun/Text_a"));
        Assert.Contains("护盾*2", ShownTexts());
        Press(KeyCode.Return);

        SelectByArrows("Button_libao");
        // Two RightArrows reach the next pack, which needs money; its purchase fails and the
        // shield count stays at 2.
        Press(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.Return);
        Assert.Contains("兑换失败", ShownTexts());
        Assert.Equal(2, PlayerPrefs.GetInt("shield"));
        Press(KeyCode.Return);

        // Leaving through Button_fanhui must hide the shop and return to the main menu.
        SelectByArrows("Button_fanhui");
        Press(KeyCode.Return);
        Assert.False(shop.gameObject.activeInHierarchy);
        AssertOnMainMenu();
        AssertCleanLog();
    }
}
