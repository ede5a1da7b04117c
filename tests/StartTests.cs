using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsMainMenuWithSavedValuesAndChuzhengSelected()
    {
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

        // Reloading the UI scene must not leave a second UIManager alive.
        SceneManager.LoadSceneAsync("UI_RetroSnaker");
        Run(3);
        Assert.Single(Host.AllObjects().FindAll(go => go.GetComponent<UIManager>() != null));
        AssertCleanLog();
    }
}
