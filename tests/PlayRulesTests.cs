/*
 * These tests check the rules of play piece by piece: elimination score and combo, floors on score
 * and coins, the speed table, the directions new enemies take, popup pacing, hits on blocks and
 * the choice of turn at a wall. OpenMatch brings hero 1 to the paused shield screen, and Resume
 * then starts play with or without a shield. Private state is read and set through reflection, and
 * enemies are made straight from the avatar table.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GlobalDefine.GameState;

public class PlayRulesTests : GameTest
{
    static GameManager Game => GameManager.instance;
    static SnakeController Snake => GameManager.instance.Snake;

    /// <summary>Hero 1 from the hero screen, voice tip skipped, up to the paused shield screen.</summary>
    static void OpenMatch(int shields = 0)
    {
        // Enter twice reaches the voice tip, and after 0.5 s Enter skips it to loading. Four
        // frames later the shield screen has paused the game.
        PlayerPrefs.SetInt("num1", 1);
        PlayerPrefs.SetInt("shield", shields);
        StartPlayer();
        Press(KeyCode.Return, KeyCode.Return);
        Wait(0.5f);
        Press(KeyCode.Return);
        Run(4);
        Assert.Equal(State.EGS_Paused, Game.GetGameState());
    }

    /// <summary>"使用" with a shield (invincible head), else Button_tiaoguo; play resumes after 4 s.</summary>
    static void Resume(bool useShield)
    {
        // RightArrow moves the selection from "使用" to Button_tiaoguo. Enter then uses the chosen
        // button, and play resumes after 4 s.
        if (!useShield) Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Wait(4.1f);
        Assert.Equal(State.EGS_Playing, Game.GetGameState());
    }

    /// <summary>Turns the head (moving up from its start) toward the far side wall, for some seconds of play.</summary>
    static void SteerAcross()
    {
        MapDataManager.Position2Cell(Snake.HeadBody.transform.position, out int x, out int z);
        // The head turns toward the farther side wall so that it does not meet a wall while a test
        // is still running.
        Press(x < MapDataManager.MapWidthNum / 2 ? KeyCode.RightArrow : KeyCode.LeftArrow);
    }

    static GameObject FirstObstacle() => ((List<GameObject>)GetField(Game, "DynamicObstack"))[0];

    static byte CellValue(Vector3 pos)
    {
        MapDataManager.Position2Cell(pos, out int x, out int z);
        // The grid is stored row by row: cell (x,z) sits at index x + z * MapWidthNum.
        return ((byte[])GetStatic(typeof(MapDataManager), "CurMapCollisionData"))[x + z * MapDataManager.MapWidthNum];
    }

    static GameObject Enemy(uint avatarId)
    {
        var avatar = new AvatarConfig.SAvatarData();
        Assert.True(AvatarConfig.GetInstance().GetAvatarConfigByID(avatarId, ref avatar));
        // The body is placed at a random free cell and tagged with the requested avatar, so
        // catches can be matched by AvatarID.
        GameObject obj = ResourceCache.CreateObj(avatar.Res, MapDataManager.GenerateRandomPosition());
        obj.GetComponent<Body>().AvatarID = avatarId;
        return obj;
    }

    [Theory]
    [InlineData(0, 50)]
    [InlineData(1, 75)]
    [InlineData(2, 100)]
    [InlineData(3, 125)]
    public void EliminationScoreGrowsWithCombo(int count, int expected)
    {
        // Setting the private combo counter shows that an elimination scores 50 + 25 * count. For
        // count 2 that gives 100, which is added to a score of 0, and the counter goes up by one.
        typeof(GameManager).GetField("EliminateCount", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(Game, count);
        Assert.Equal(expected, Game.GetEliminated());
        Assert.Equal(expected, Game.GetScore());
        Assert.Equal(count + 1, Game.GetEliminatedCount());
    }

    [Theory]
    [InlineData(new uint[] { 101, 101, 101 }, 1, 3 * 20 + 50)]
    [InlineData(new uint[] { 101, 102, 101 }, 4, 3 * 20)]
    public void CatchingThreeAlikeInARowEliminatesThem(uint[] avatars, int bodyNodes, int score)
    {
        OpenMatch();
        Resume(false);
        var caught = avatars.Select(Enemy).ToList();
        foreach (GameObject enemy in caught) Snake.CatchNode(enemy, Game.Collect);
        Assert.Equal(bodyNodes, Snake.GetBodyNodes());
        Assert.Equal(score, Game.GetScore());
        bool eliminated = bodyNodes == 1;
        Assert.All(caught, e => Assert.Equal(eliminated, e.GetComponent<Body>().CurState == GlobalDefine.EBodyState.EHS_Eliminate));
        AssertCleanLog();
    }

    [Theory]
    [InlineData(false, -50, 0)]
    [InlineData(false, -10, 20)]
    [InlineData(true, -50, 0)]
    [InlineData(true, -10, 20)]
    public void ScoreAndCoinNeverDropBelowZero(bool coin, int change, int expected)
    {
        OpenMatch();
        Resume(false);
        // Both values start at 0 and get +30. A change of -50 stops at 0 rather than -20, while
        // -10 leaves 20; the HUD shows the same number.
        System.Action<int> apply = coin ? Game.ChangeCoin : Game.ChangeScore;
        apply(30);
        apply(change);
        Assert.Equal(expected, coin ? GlobalData.totalCoin : Game.GetScore());
        string hud = coin ? "Panel_hud/Image_huob/Text_a" : "Panel_hud/Image_biaoti/Text (1)";
        Assert.Equal(expected.ToString(), TextOf(UIGame.instance.transform, hud));
    }

    [Theory]
    [InlineData(2, 2.5f)]
    [InlineData(3, 3f)]
    [InlineData(5, 3f)]
    [InlineData(6, 3.5f)]
    [InlineData(9, 3.5f)]
    [InlineData(10, 4f)]
    [InlineData(99, 4f)]
    [InlineData(100, 4f)]
    public void SpeedRateFollowsShippedTeamWalkTable(int teamSize, float rate)
    {
        // The shipped table gives 2.5 for a team of 2, 3 for 3 to 5, 3.5 for 6 to 9 and 4 from 10
        // upward.
        Assert.Equal(rate, TeamWalkConfig.GetInstance().GetSpeedRateByTeamNum(teamSize));
    }

    [Fact]
    public void SpawnedEnemiesSetOffInEachOfTheFourDirections()
    {
        OpenMatch();
        // Forty bodies start at the same cell, and after one frame every one of the four
        // directions must appear among them.
        var enemies = Enumerable.Range(0, 40).Select(i => Enemy(101)).ToList();
        enemies.ForEach(e => MoveTo(e, MapDataManager.Cell2Position(20, 10)));
        Run(1);
        var directions = enemies.Select(e => e.GetComponent<Body>().CurDirection).Distinct().OrderBy(d => d);
        Assert.Equal(new[] { GlobalDefine.Direction.UP, GlobalDefine.Direction.DOWN, GlobalDefine.Direction.LEFT, GlobalDefine.Direction.RIGHT }, directions);
    }

    [Fact]
    public void PopupsShowOnePerIntervalInQueueOrder()
    {
        OpenMatch();
        Resume(false);
        SteerAcross();
        Wait(0.3f);
        PopupManager.AddPop("#1", GlobalDefine.EPopType.EPT_Score);
        PopupManager.AddPop("#2", GlobalDefine.EPopType.EPT_Coin);
        PopupManager.AddPop("#3", GlobalDefine.EPopType.EPT_Score);
        // Popups appear as children of the head's HUD. Each new child with a Text is recorded
        // once, with the frame it first showed in.
        Transform hud = Snake.HeadBody.transform.Find("root/HUD");
        var seen = new HashSet<GameObject>();
        var shown = new List<(int frame, string text)>();
        for (int f = 0; f < 30; f++)
        {
            Run(1);
            for (int c = 0; c < hud.childCount; c++)
                if (seen.Add(hud.GetChild(c).gameObject) && hud.GetChild(c).Find("Text"))
                    shown.Add((f, hud.GetChild(c).Find("Text").GetComponent<Text>().text));
        }
        Assert.Equal(new[] { "#1", "#2", "#3" }, shown.Select(s => s.text).Where(t => t.StartsWith("#")));
        Assert.Equal((0, "#1"), shown[0]);
        for (int i = 1; i < shown.Count; i++)
            Assert.True((shown[i].frame - shown[i - 1].frame) * Frame >= 0.3f - 1e-4f, $"popups at frames {shown[i - 1].frame} and {shown[i].frame}");
        Assert.Equal(State.EGS_Playing, Game.GetGameState());
    }

    [Fact]
    public void ImpactWhileNotPlayingDoesNothing()
    {
        OpenMatch();
        GameObject block = FirstObstacle();
        // The shield screen still has the game paused, so the hit is ignored: the state stays
        // Paused and the block survives.
        Snake.ImpactBlock(block);
        Run(1);
        Assert.Equal(State.EGS_Paused, Game.GetGameState());
        Assert.True(block);
    }

    [Fact]
    public void NormalHeadHittingABlockEndsTheRound()
    {
        OpenMatch();
        Resume(false);
        GameObject block = FirstObstacle();
        Snake.ImpactBlock(block);
        Run(1);
        Assert.Equal(State.EGS_End, Game.GetGameState());
        Assert.True(block);
    }

    [Fact]
    public void InvincibleHeadBreaksTheBlockAndPlaysOn()
    {
        OpenMatch(shields: 1);
        Resume(true);
        Assert.Equal(GlobalDefine.EBodyState.EHS_Invincible, Snake.HeadBody.CurState);
        GameObject block = FirstObstacle();
        Vector3 at = block.transform.position;
        Assert.Equal((byte)GlobalDefine.EMapBlockType.EMBT_DynamicBlock, CellValue(at));
        Snake.ImpactBlock(block);
        Run(1);
        Assert.False(block);
        // An invincible head destroys the block and turns its cell from a dynamic block back to
        // normal, and play goes on.
        Assert.Equal((byte)GlobalDefine.EMapBlockType.EMBT_Normal, CellValue(at));
        Assert.Equal(State.EGS_Playing, Game.GetGameState());
    }

    [Theory]
    [InlineData(GlobalDefine.Direction.UP, KeyCode.RightArrow, GlobalDefine.Direction.RIGHT, -1)]
    [InlineData(GlobalDefine.Direction.DOWN, KeyCode.LeftArrow, GlobalDefine.Direction.LEFT, 1)]
    public void InvincibleHeadAtAWallChoosesBetweenTwoArrows(GlobalDefine.Direction heading, KeyCode turn, GlobalDefine.Direction turned, int leftArrowSide)
    {
        OpenMatch(shields: 1);
        Resume(true);
        // Obstacles are cleared so the head runs straight into the wall. The 300-frame cap stops
        // the loop if the choice never comes.
        Game.ClearAllSceneDynamicObstack();
        Snake.HeadBody.NextDirection = heading;
        for (int i = 0; i < 300 && Game.GetGameState() == State.EGS_Playing; i++) Run(1);
        Assert.Equal(State.EGS_Choosing, Game.GetGameState());
        var left = (GameObject)GetField(Snake, "LeftArrowObj");
        var right = (GameObject)GetField(Snake, "RightArrowObj");
        MapDataManager.Position2Cell(Snake.HeadBody.transform.position, out int x, out int z);
        // Heading UP, the left arrow sits one cell to x-1 and the right arrow one cell to x+1;
        // heading DOWN swaps the sides.
        Assert.Equal(MapDataManager.Cell2Position(x + leftArrowSide, z), left.transform.position);
        Assert.Equal(MapDataManager.Cell2Position(x - leftArrowSide, z), right.transform.position);

        Press(turn);
        Assert.Equal(State.EGS_Playing, Game.GetGameState());
        Assert.Equal(turned, Snake.HeadBody.CurDirection);
        // After the turn the head's next target is the cell where the right arrow stood. The left
        // arrow is destroyed and the right one is kept.
        Assert.Equal(right.transform.position, Snake.HeadBody.nextPos);
        Assert.False(left);
        Assert.True(right);
    }
}
