/*
 * These are end-to-end match tests driven only through keys and frames, from the main menu through
 * the shield screen, play, the win or loss screens and back. PlayerPrefs values written before the
 * player starts decide whether a hero is unlocked and how many shields are owned. The shared
 * helpers move the head onto targets, clear its surroundings and skip the shield screen. Each test
 * ends by checking the log with AssertCleanLog.
 */
using System.Linq;
using GlobalDefine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchTests : GameTest
{
    static void CatchAllEnemies()
    {
        // The loop is capped at 40 catches so that a level which never empties cannot spin
        // forever. It also stops as soon as the enemies are gone or the game no longer lets the
        // head move, as after a win.
        for (int i = 0; i < 40 && Enemies.Count > 0 && GameManager.instance.CanMove(); i++) PutOnHead(Enemies[0]);
    }

    /// <summary>
    /// A won level opens the balance screen, whose default button moves on. Two more frames then
    /// let the next level load.
    /// </summary>
    static void WinLevelAndGoOn()
    {
        ClearAroundHead();
        SkipShieldScreen();
        CatchAllEnemies();
        Press(KeyCode.Return);
        Run(2);
    }

    [Fact]
    public void UnlockedHeroShowsTipWithVoiceThenLoadingThenShieldScreen()
    {
        // With num1 nonzero the first hero counts as unlocked, so Enter twice reaches the voice
        // tip instead of the first-run help screen.
        PlayerPrefs.SetInt("num1", 123);
        Press(KeyCode.Return, KeyCode.Return);
        Assert.True(IsShown(UIManager.instance.UIVoice));
        var tips = new[] { "吃到三个相同的小怪就能消除，连续消除得分更多。", "小心岩浆巨人，看到警告就赶快躲开。", "护盾可以让你撞碎障碍，还能在撞墙时选择转向。" };
        // The tip number is the position of the shown text in this list plus one. Unknown text
        // gives -1 + 1 = 0, which fails the range check.
        int tip = System.Array.IndexOf(tips, TextOf(Screen(UIManager.instance.UIVoice), "Text_buzu")) + 1;
        Assert.InRange(tip, 1, 3);

        // The third AudioSource on the SoundManager plays the spoken tip, and its clip name must
        // match the tip number shown.
        AudioSource voice = SoundManager.instance.GetComponents<AudioSource>()[2];
        Wait(0.5f);
        Assert.True(voice.isPlaying);
        Assert.Equal("tips" + tip, SoundManager.instance.GetAudioClip().name);

        Press(KeyCode.Return);
        // Enter cuts the voice short and opens the loading screen, whose slider has already moved
        // past zero.
        Assert.False(voice.isPlaying);
        Assert.True(IsShown(UIManager.instance.UILoading));
        Assert.True(Screen(UIManager.instance.UILoading).Find("Slider").GetComponent<Slider>().value > 0f);

        Run(2);
        Assert.True(IsShown(UIManager.instance.UIFreeDeath));
        Assert.Equal("Map1", SceneManager.GetActiveScene().name);
        Assert.Equal(GameState.EGS_Paused, GameManager.instance.GetGameState());
        Assert.Equal(4, Enemies.Count);
        SnakeController snake = GameManager.instance.Snake;
        Wait(3f);
        // While the shield screen keeps the game paused, three seconds pass without the snake
        // being rebuilt.
        Assert.Same(snake, GameManager.instance.Snake);
        AssertCleanLog();
    }

    [Fact]
    public void ShieldScreenUsesAShieldAndResumesInvincibleAfterFourSeconds()
    {
        PlayerPrefs.SetInt("shield", 1);
        StartPlayer();
        StartMatch();
        Transform shield = Screen(UIManager.instance.UIFreeDeath);
        Assert.Equal("使用", TextOf(shield, "Button_xuanze/Text"));
        Assert.Equal("1", TextOf(shield, "Text_shuliang/Image/Image_shue/Text"));

        Press(KeyCode.Return);
        Assert.Equal(0, PlayerPrefs.GetInt("shield"));
        Assert.True(IsShown(UIManager.instance.UIGame));
        // Play resumes four seconds after the shield is used: still frozen at 3.5 s and moving
        // again by 4.1 s, with the head invincible.
        Wait(3.5f);
        Assert.False(GameManager.instance.CanMove());
        Wait(0.6f);
        Assert.True(GameManager.instance.CanMove());
        Assert.Equal(EBodyState.EHS_Invincible, Head.CurState);
        AssertCleanLog();
    }

    [Fact]
    public void PlayMovesAndTurnsTheHeadCatchesEnemiesAndEliminatesThreeAlike()
    {
        StartMatch();
        ClearAroundHead();
        SkipShieldScreen();
        AssertCleanLog();
        Vector3 start = Head.prePos;
        Press(KeyCode.LeftArrow);
        Wait(0.4f);
        Assert.Equal(Direction.LEFT, Head.CurDirection);
        // After the left turn and 0.4 s, the head's last cell is one unit along -z from the start
        // and its next target is one unit along +x. The camera follows the head's x to three
        // decimals.
        Assert.Equal(start + new Vector3(0, 0, -1), Head.prePos);
        Assert.Equal(Head.prePos + new Vector3(1, 0, 0), Head.nextPos);
        Assert.Equal(Head.transform.position.x, Camera.main.transform.position.x, 3);

        Transform hud = Screen(UIManager.instance.UIGame);
        // An avatar with at least two enemies is chosen, so the same kind can be caught twice
        // around the node item.
        var pair = Enemies.GroupBy(e => e.GetComponent<Body>().AvatarID).First(g => g.Count() >= 2).ToArray();
        PutOnHead(pair[0]);
        Assert.Equal(2, GameManager.instance.GetHeroNum());
        Assert.Equal("20", TextOf(hud, "Image_biaoti/Text (1)"));
        Assert.Equal("2", TextOf(hud, "Image_jifen/Text_a (1)"));
        Assert.Equal("5", TextOf(hud, "Text (1)"));
        Assert.Contains("+20", ShownTexts());

        PutOnHead(Host.AllObjects().First(o => o.GetComponent<ItemFunction>()?.Type == EItemType.EIT_GetNode));
        Assert.Equal(3, GameManager.instance.GetHeroNum());
        PutOnHead(pair[1]);
        Assert.Equal(1, GameManager.instance.GetHeroNum());
        // Each catch is worth 20 and the node item 1. The third alike in a row is eliminated for
        // 50, which leaves only the head: 20 + 1 + 20 + 50 = 91.
        Assert.Equal(20 + 1 + 20 + 50, GameManager.instance.GetScore());
        Assert.Equal("91", TextOf(hud, "Image_biaoti/Text (1)"));
        AssertCleanLog();
    }

    [Fact]
    public void InvincibleHeadChoosesATurnAtTheWallThenAnObstacleEndsTheRound()
    {
        PlayerPrefs.SetInt("shield", 1);
        StartPlayer();
        StartMatch();
        Press(KeyCode.Return);
        Wait(4f);
        // The head is moved to row 2 with its shield active, so within a second it reaches the
        // wall. It is offered a choice of turn, with two arrow effects shown.
        Head.Relocated(MapDataManager.Cell2Position(20, 2));
        ClearAroundHead();
        Wait(1f);
        Assert.Equal(GameState.EGS_Choosing, GameManager.instance.GetGameState());
        Assert.Equal(2, Host.AllObjects().Count(o => o.name.StartsWith("effect_fangxiang01")));

        Press(KeyCode.LeftArrow);
        Assert.Equal(GameState.EGS_Playing, GameManager.instance.GetGameState());
        Assert.Equal(Direction.LEFT, Head.CurDirection);
        Wait(3.2f);
        // Invincibility has run out 3.2 s after the turn, so the next obstacle ends the round.
        Assert.Equal(EBodyState.EHS_Normal, Head.CurState);

        // The lambda keeps only obstacles that have not been destroyed, since a destroyed Unity
        // object converts to false.
        PutOnHead(Obstacles.First(o => o));
        Assert.Equal(GameState.EGS_End, GameManager.instance.GetGameState());
        AssertCleanLog();
    }

    [Fact]
    public void WonLevelShowsBalanceSavesAndGoesOnOrBackToMainMenu()
    {
        StartMatch();
        ClearAroundHead();
        SkipShieldScreen();
        // A coin is picked up first so the saved coin total is positive.
        PutOnHead(Host.AllObjects().First(o => o.GetComponent<ItemFunction>()?.Type == EItemType.EIT_COIN));
        CatchAllEnemies();
        Transform balance = Screen(UIManager.instance.UIBalance);
        Assert.True(balance.gameObject.activeInHierarchy);
        Assert.True(balance.Find("Image_chenggong").gameObject.activeSelf);
        Assert.Equal("1", TextOf(balance, "Image_miaoshu/Text_dijiceng/Text"));
        int score = GameManager.instance.GetScore();
        Assert.Equal(score.ToString(), TextOf(balance, "Image_miaoshu/Text (3)"));
        Assert.Equal("Button_guanbi", Selected);

        // Leaving the win screen with its default button saves the coin total and the high score,
        // and then loads level 2 on one of the four maps.
        Press(KeyCode.Return);
        Assert.True(GlobalData.totalCoin > 0);
        Assert.Equal(GlobalData.totalCoin, PlayerPrefs.GetInt("coin"));
        Assert.Equal(score, PlayerPrefs.GetInt("highscore"));
        Run(2);
        Assert.True(IsShown(UIManager.instance.UIFreeDeath));
        Assert.Equal(2u, GameManager.instance.CurLevel);
        Assert.Matches("^Map[1-4]$", SceneManager.GetActiveScene().name);

        ClearAroundHead();
        SkipShieldScreen();
        CatchAllEnemies();
        score = GameManager.instance.GetScore();
        // Button_fanhui on the second win screen returns to the main menu, which then shows that
        // level's score.
        SelectByArrows("Button_fanhui");
        Press(KeyCode.Return);
        Run(2);
        AssertOnMainMenu();
        Assert.Equal(score.ToString(), TextOf(Screen(UIManager.instance.UIMain), "Text (1)"));
        AssertCleanLog();
    }

    [Fact]
    public void LostRoundOnLevelThreeOffersReviveThenFangqiShowsFailureAndKaizhanReturns()
    {
        StartMatch();
        WinLevelAndGoOn();
        WinLevelAndGoOn();
        Assert.Equal(3u, GameManager.instance.CurLevel);
        ClearAroundHead();
        SkipShieldScreen();
        GameObject body = Enemies[0];
        PutOnHead(body);
        // On level 3 a caught body plus an obstacle loses the round and offers a revive.
        PutOnHead(Obstacles.First(o => o));
        Assert.True(IsShown(UIManager.instance.UIDeath));
        Assert.Equal("Button_xuanze", Selected);

        // The revive fails here and shows "复活失败". The next Enter closes that message, and
        // Button_fangqi then leads to the failure screen.
        Press(KeyCode.Return);
        Assert.Contains("复活失败", ShownTexts());
        Press(KeyCode.Return);
        SelectByArrows("Button_fangqi");
        Press(KeyCode.Return);
        Wait(1f);
        // The body caught before the loss is gone within a second of giving up.
        Assert.False(body);
        Transform balance = Screen(UIManager.instance.UIBalance);
        Assert.True(balance.gameObject.activeInHierarchy);
        Assert.True(balance.Find("Image_shibai").gameObject.activeSelf);
        Assert.Equal("Button_kaizhan", Selected);

        Press(KeyCode.Return);
        Run(2);
        AssertOnMainMenu();
        AssertCleanLog();
    }

    [Fact]
    public void EscapePausesAMatchResumesOrReturnsAndAsksToQuitOnTheMainMenu()
    {
        PlayerPrefs.SetInt("num1", 123);
        // Enter opens the hero screen and Escape must lead back to the main menu.
        Press(KeyCode.Return, KeyCode.Escape);
        Assert.True(IsShown(UIManager.instance.UIMain));

        StartMatch();
        ClearAroundHead();
        SkipShieldScreen();
        Transform exist = Screen(UIManager.instance.UIExist);
        Press(KeyCode.Escape);
        Assert.Equal("是否返回主界面？", TextOf(exist, "Image_beijing/Text (2)"));
        Assert.False(GameManager.instance.CanMove());
        Assert.Equal("Button_xuanze", Selected);
        // RightArrow moves off Button_xuanze to the other button, which closes the dialog and lets
        // the head move again. Escape followed at once by Enter instead returns to the main menu.
        Press(KeyCode.RightArrow, KeyCode.Return);
        Assert.False(exist.gameObject.activeInHierarchy);
        Assert.True(GameManager.instance.CanMove());

        Press(KeyCode.Escape, KeyCode.Return);
        Run(2);
        AssertOnMainMenu();

        Press(KeyCode.Escape);
        // On the main menu the same dialog asks to quit, and confirming it requests quit.
        Assert.Equal("是否退出游戏?", TextOf(exist, "Image_beijing/Text (2)"));
        Press(KeyCode.Return);
        Assert.True(Host.QuitRequested);
        AssertCleanLog();
    }

    [Fact]
    public void PropBuyButtonsHandOnToTheShieldScreensBuyAndSkip()
    {
        StartMatch();
        // A prop-buy screen is built in code with a buy button and a skip button. Each button's
        // BtnPropEvent points at the screen's first child, which is the buy button.
        var screen = new GameObject("UIPropBuy");
        screen.AddComponent<UIPropBuy>();
        GameObject buy = PropButton(screen, "Button_goumai"), skip = PropButton(screen, "Button_tiaoguo");
        Run(1);
        // The selection is cleared so the arrows start from nothing: one RightArrow reaches buy
        // and two reach skip. Buying fails and shows "兑换失败", while skip opens the game and play
        // resumes after four seconds.
        EventSystem.current.SetSelectedGameObject(null, null);
        Press(KeyCode.RightArrow);
        Assert.Same(buy, EventSystem.current.currentSelectedGameObject);
        Press(KeyCode.Return);
        Assert.Contains("兑换失败", ShownTexts());

        Press(KeyCode.Return);
        EventSystem.current.SetSelectedGameObject(null, null);
        Press(KeyCode.RightArrow, KeyCode.RightArrow);
        Assert.Same(skip, EventSystem.current.currentSelectedGameObject);
        Press(KeyCode.Return);
        Assert.True(IsShown(UIManager.instance.UIGame));
        Wait(4f);
        Assert.True(GameManager.instance.CanMove());
        AssertCleanLog();
    }

    static GameObject PropButton(GameObject screen, string name)
    {
        var button = new GameObject(name);
        button.transform.SetParent(screen.transform);
        button.AddComponent<Button>();
        button.AddComponent<BtnPropEvent>().firstBtnObj = screen.transform.GetChild(0).gameObject;
        return button;
    }
}
