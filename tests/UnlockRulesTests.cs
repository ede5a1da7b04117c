/*
 * Checks the hero unlock rules through the real menus: a coin hero priced at 500 coins and a score
 * hero that needs a high score of 3000, each reached from the hero screen and from the shop.
 * OpenSlot saves the coin or high score, restarts the player so the game reads it, and opens the
 * role hint for a slot. Each case then confirms, checks the saved hero flag, and reads the hint
 * texts to see which message appeared.
 */
using UnityEngine;
using Xunit;

public class UnlockRulesTests : GameTest
{
    static Transform RoleHint => UIManager.instance.UIRoleHint.transform.GetChild(0);

    /// <summary>With the saved value set, opens the hero slot from the hero screen (hint type 1) or the shop (type 2).</summary>
    static void OpenSlot(bool fromShop, string slot, string savedKey, int savedValue)
    {
        PlayerPrefs.SetInt("num1", 1);
        PlayerPrefs.SetInt(savedKey, savedValue);
        // StartPlayer keeps saved values, so the restarted game starts with the coins or high
        // score set just above.
        StartPlayer();
        if (fromShop) SelectByArrows("Button_shop");
        Press(KeyCode.Return);
        SelectByArrows(slot);
        Press(KeyCode.Return);
        Assert.True(RoleHint.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Null while the hint panel is hidden, so asserting null proves that no shortage message was
    /// shown.
    /// </summary>
    static string HintText => UIManager.instance.UIHint.transform.GetChild(0).gameObject.activeInHierarchy
        ? TextOf(UIManager.instance.UIHint.transform, "Panel_tishi/Text_buzu") : null;

    /// <summary>
    /// Null while the shop hint is hidden, which lets a test check that a hint appeared without
    /// comparing its text.
    /// </summary>
    static string ShopHintText => UIShopHintMenu.instance.shop_hint.gameObject.activeInHierarchy
        ? TextOf(UIShopHintMenu.instance.shop_hint, "Image_hudun/Text") : null;

    [Theory]
    [InlineData(false, 500, true)]
    [InlineData(false, 499, false)]
    [InlineData(true, 500, true)]
    [InlineData(true, 499, false)]
    public void CoinHeroUnlocksOnlyWithEnoughCoins(bool fromShop, int coins, bool enough)
    {
        OpenSlot(fromShop, "Button2", "coin", coins);
        Assert.Equal(enough, RoleHint.Find("Panel_jinbigoumai/Text_goumai/Text_zu").gameObject.activeSelf);
        Assert.Equal(!enough, RoleHint.Find("Panel_jinbigoumai/Text_goumai/Text_buzu").gameObject.activeSelf);
        Assert.Equal("Button_goumai", Selected);

        Press(KeyCode.Return);
        Assert.False(RoleHint.gameObject.activeInHierarchy);
        // With 500 coins player3 becomes 0 and the coin count drops to 0; with 499 player3 stays 1
        // and the coins stay 499.
        Assert.Equal(enough ? 0 : 1, PlayerPrefs.GetInt("player3"));
        Assert.Equal(enough ? coins - 500 : coins, PlayerPrefs.GetInt("coin"));
        Assert.Equal(enough ? "魔法师" : null, ShopHintText);
        Assert.Equal(enough ? null : "需要获得足够的金币才可以解锁角色", HintText);
        AssertCleanLog();
    }

    [Theory]
    [InlineData(false, 3000, true)]
    [InlineData(false, 2999, false)]
    [InlineData(true, 3000, true)]
    [InlineData(true, 2999, false)]
    public void ScoreHeroUnlocksOnlyWithEnoughHighScore(bool fromShop, int highScore, bool enough)
    {
        OpenSlot(fromShop, "Button10", "highscore", highScore);
        Assert.True(RoleHint.Find("Panel_jifenduihua").gameObject.activeSelf);
        Assert.Equal(enough, RoleHint.Find("Panel_jifenduihua/Text_jisuo/Text_zu").gameObject.activeSelf);
        Assert.Equal("Button_jiesuo", Selected);

        Press(KeyCode.Return);
        Assert.False(RoleHint.gameObject.activeInHierarchy);
        // A high score of exactly 3000 sets player11 to 0; 2999 leaves it at 1 and shows the score
        // hint.
        Assert.Equal(enough ? 0 : 1, PlayerPrefs.GetInt("player11"));
        Assert.Equal(enough, ShopHintText != null);
        Assert.Equal(enough ? null : "达到指定的积分可以解锁角色", HintText);
        AssertCleanLog();
    }

    [Fact]
    public void BuyingAnOwnedHeroInTheShopOnlySaysItIsOwned()
    {
        PlayerPrefs.SetInt("num1", 1);
        StartPlayer();
        SelectByArrows("Button_shop");
        Press(KeyCode.Return);
        // On a clean save Button0 is expected to be owned, so only the owned message appears and
        // no role hint opens.
        SelectByArrows("Button0");
        Press(KeyCode.Return);
        Assert.Equal("已经拥有该角色了。", HintText);
        Assert.False(RoleHint.gameObject.activeInHierarchy);
        AssertCleanLog();
    }
}
