/*
 * Covers what StartPlayer leaves on screen, whether reloading the UI scene keeps a single
 * UIManager, and whether the config tables still load decimals when the current culture writes
 * them with a comma. Saved PlayerPrefs values are seeded first and then read back from named menu
 * texts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsMainMenuWithSavedValuesAndChuzhengSelected()
    {
        // Three distinct numbers make each menu text traceable to its key: 321 for highscore, 45
        // for coins and 6 for shields.
        PlayerPrefs.SetInt("highscore", 321);
        PlayerPrefs.SetInt("coin", 45);
        PlayerPrefs.SetInt("shield", 6);
        StartPlayer();

        Transform menu = Screen(UIManager.instance.UIMain);
        Assert.True(menu.gameObject.activeInHierarchy);
        Assert.Equal("Button_chuzheng", Selected);
        Assert.Equal("321", TextOf(menu, "Text (1)"));
        Assert.Equal("45", TextOf(menu, "Image_huobiA/Text_a"));
        Assert.Equal("6", TextOf(menu, "Image_hudun/Text_a"));

        // Reloading the UI scene after start must not create a second UIManager; after Run(3),
        // exactly one object in the host carries one.
        SceneManager.LoadSceneAsync("UI_RetroSnaker");
        Run(3);
        Assert.Single(Host.AllObjects().FindAll(go => go.GetComponent<UIManager>() != null));
        AssertCleanLog();
    }

    [Fact]
    public void StartUnderACommaDecimalCultureReadsTheTablesDottedDecimals()
    {
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        // de-DE writes 1.5 as 1,5, so a culture-dependent parse of the tables' dotted values would
        // not yield the 1.5, 0.5 and 2.5 expected below.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            StartPlayer();
            var enemy = new EnemyConfig.SEnemyData();
            Assert.True(EnemyConfig.GetInstance().GetEnemyConfigByID(1, ref enemy));
            Assert.Equal(1.5f, enemy.Speed);
            var level = new CheckpointConfig.SCheckPointData();
            Assert.True(CheckpointConfig.GetInstance().GetCheckPointConfigByID(1, ref level));
            Assert.Equal(0.5f, level.RefreshRange);
            Assert.Equal(2.5f, TeamWalkConfig.GetInstance().GetSpeedRateByTeamNum(2));
            AssertCleanLog();
        }
        finally
        {
            // Restoring the culture in finally keeps a failed assertion from leaking de-DE into
            // later tests.
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }
}
