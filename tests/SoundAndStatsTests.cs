/*
 * Checks the sounds played across the menu and a match, and the lines sent to the stats server at
 * start and after a paid shield purchase. The SoundManager's AudioSource components are used by
 * index: 0 carries the background music, 1 the menu effect, and 2 voice and result clips, as the
 * assertions show.
 */
using System.Linq;
using GlobalDefine;
using UnityEngine;
using Xunit;

public class SoundAndStatsTests : GameTest
{
    [Fact]
    public void MenuMusicEffectsMapMusicVoiceAndFailureSoundPlayAndStop()
    {
        AudioSource[] audio = SoundManager.instance.GetComponents<AudioSource>();
        Assert.Equal("Main_1_Bgm", audio[0].clip.name);
        Assert.True(audio[0].isPlaying);
        Wait(0.5f);
        // audio[1] must be silent before the press, so that its playing afterwards is tied to the
        // RightArrow.
        Assert.False(audio[1].isPlaying);
        Press(KeyCode.RightArrow);
        Assert.True(audio[1].isPlaying);

        Press(KeyCode.LeftArrow);
        StartMatch();
        Assert.Equal("Map1_Bgm", audio[0].clip.name);
        Assert.True(audio[0].isPlaying);
        ClearAroundHead();
        SkipShieldScreen();
        PutOnHead(Enemies[0]);
        Assert.True(audio[2].isPlaying);
        Assert.StartsWith("Msg_AICollect", SoundManager.instance.GetAudioClip().name);

        Wait(0.5f);
        // Obstacles may hold destroyed entries, so the first live one is taken; hitting it ends
        // the game, stops the map music and plays Fail.
        PutOnHead(Obstacles.First(o => o));
        Assert.Equal(GameState.EGS_End, GameManager.instance.GetGameState());
        Assert.False(audio[0].isPlaying);
        Assert.True(audio[2].isPlaying);
        Assert.Equal("Fail", SoundManager.instance.GetAudioClip().name);
        AssertCleanLog();
    }

    [Fact]
    public void StartAndPurchaseResultReachTheStatsServerAtTheSetAddress()
    {
        using var stats = new StatsServerLines();
        StartPlayer();
        // Trim drops the trailing newline so that the anchored pattern matches exactly one start
        // line; user may be any run of non-space characters, including none.
        Assert.Matches(@"^type=start user=\S* GameName=WZYXDLD_GARTATIA channel=DB version=2\.0$", stats.Text.Trim());

        StartMatch();
        // The payment answer is set to paid before Return, so the shield screen shown at match
        // start succeeds and reports rmb=1.
        AndroidJavaObject.answerPaid = true;
        Press(KeyCode.Return);
        Assert.Contains("type=buy", stats.Text);
        Assert.Contains("item=buyShield_Success rmb=1", stats.Text);
        AssertCleanLog();
    }
}
