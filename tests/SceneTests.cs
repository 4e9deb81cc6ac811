/*
 * Drives the player through Play.Load and Play.Do as typed lines would, then checks scene state
 * found by name: slot and tile sprite names, x scales that mark objects shown, and the Android
 * calls recorded in order. All of that state is static. Each test therefore begins with a Load,
 * which clears the recorded calls but keeps PlayerPrefs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Through the scenes as examples/Play builds them, with its typed lines.
public class SceneTests
{
    /// <summary>
    /// Gives the carousel's names from left to right, sorted by x as Play.Show sorts them.
    /// </summary>
    static string[] Slots()
    {
        return Enumerable.Range(1, 3).Select(i => GameObject.Find("levelSelect" + i)).OrderBy(g => g.transform.position.x)
            .Select(g => g.GetComponent<tk2dSprite>().CurrentSprite.name).ToArray();
    }

    /// <summary>
    /// Row-major: i 12 gives button33 and i 24 gives button55.
    /// </summary>
    static string Tile(int i) { return string.Format("button{0}{1}", i / 5 + 1, i % 5 + 1); }

    static string[] Tiles() { return Enumerable.Range(0, 25).Select(i => GameObject.Find(Tile(i)).GetComponent<tk2dSprite>().CurrentSprite.name).ToArray(); }

    /// <summary>
    /// The solved order of a level, from levelN (1) to levelN (25).
    /// </summary>
    static string[] Pieces(int level) { return Enumerable.Range(1, 25).Select(i => string.Format("level{0} ({1})", level, i)).ToArray(); }

    static bool Shown(string name) { return GameObject.Find(name).transform.localScale.x > 0; }

    static void Do(params string[] lines)
    {
        foreach (var line in lines) Assert.True(Play.Do(line));
    }

    // The carousel open, on level 1.
    static void Choose()
    {
        Assert.True(Play.Load("GameScene"));
        // Waits 0.2 s, 10 frames, before clicking the title and 0.6 s, 30 frames, after it.
        Do("wait 0.2", "click title", "wait 0.6");
    }

    [Fact]
    public void StartShowsTheTitleAndStartsMusicAndSdks()
    {
        Assert.True(Play.Load("GameScene"));
        Assert.True(Shown("title"));
        Assert.False(Shown("levelSelect1") || Shown("levelSelect2") || Shown("levelSelect3"));
        Assert.Null(GameObject.Find("leftbutton"));
        Assert.Null(GameObject.Find("rightbutton"));
        var music = GameObject.Find("BackgroundMusicController").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("bgMusic", music.clip.name);
        Assert.Equal(0.4f, music.volume);
        Assert.Equal(new[]
        {
            "currentActivity.initAppChannel(testmarket)",
            "com.umeng.analytics.game.UMGameAgent.init(currentActivity)",
            "com.umeng.analytics.game.UMGameAgent.startLevel(Game)",
            "com.umeng.analytics.game.UMGameAgent.onResume(currentActivity, YOUR_UMENG_APP_KEY, 360)",
            "currentActivity.initShare(YOUR_UMENG_APP_KEY, 分享标题, 分享内容, http://www.brivitra.com, True, True, True)",
            "currentActivity.initSSWAD(, 游戏大厅)",
        }, AndroidJavaObject.calls);

        // In the editor there is no Android side to call.
        Application.platform = RuntimePlatform.WindowsEditor;
        // Off Android every wrapper constructor throws, so no call is recorded. The finally block
        // restores Android for the tests that follow.
        try
        {
            Assert.True(Play.Load("GameScene"));
            Do("resume", "wait 0.2", "click title");
            Assert.False(Play.Do("quit"));
            Assert.Empty(AndroidJavaObject.calls);
        }
        finally { Application.platform = RuntimePlatform.Android; }
    }

    [Fact]
    public void CarouselTurnsThroughTheWrapByArrowsAndSwipes()
    {
        Choose();
        Assert.False(Shown("title"));
        Assert.True(Shown("levelSelect1") && GameObject.Find("leftbutton") != null);
        // Two left turns from level11, level1, level2 wrap back through level11 to level10; wait
        // 1.1 runs 55 frames.
        Do("click leftbutton", "click leftbutton", "wait 1.1");
        Assert.Equal(new[] { "level10", "level11", "level1" }, Slots());
        Do("click rightbutton", "wait 1.1");
        Assert.Equal(new[] { "level11", "level1", "level2" }, Slots());

        // The camera maps screen x 400 to 0.4 and x 300 to -0.6 world units, and screen y 1100 to
        // 4.6. This one-unit swipe moves the carousel on by one level.
        Do("drag 400 1100 300 1100", "wait 1.1");
        Assert.Equal(new[] { "level1", "level2", "level3" }, Slots());
        // A 0.4-unit swipe at the same height and a 2-unit swipe at y 640, which is world y 0, are
        // both expected to leave the slots as they were.
        Do("drag 400 1100 360 1100", "drag 400 640 200 640", "wait 1.1");
        Assert.Equal(new[] { "level1", "level2", "level3" }, Slots());
    }

    [Fact]
    public void OpenShufflesTheLevelsPiecesAndShowsUpAndDownForLevelsOneToSix()
    {
        Choose();
        // levelSelect2 is the middle slot, at x 0 on level1.
        Do("click levelSelect2");
        Assert.True(GameObject.Find("Up").GetComponent<MeshRenderer>().enabled && GameObject.Find("Down").GetComponent<MeshRenderer>().enabled);
        Assert.Equal("level1Up", GameObject.Find("Up").GetComponent<tk2dSprite>().CurrentSprite.name);
        Assert.Equal("level1Down", GameObject.Find("Down").GetComponent<tk2dSprite>().CurrentSprite.name);
        // Sorted by the number in parentheses, the tiles must be exactly level 1's 25 pieces, so
        // the click only reorders them.
        Assert.Equal(Pieces(1), Tiles().OrderBy(t => int.Parse(t.Split('(', ')')[1])));

        // Back on the carousel, one left turn puts level11 in the middle, and the collection has
        // no Up or Down names for level 11.
        Do("key Escape", "wait 1.1", "click leftbutton", "wait 1.1", "click levelSelect2");
        Assert.False(GameObject.Find("Up").GetComponent<MeshRenderer>().enabled || GameObject.Find("Down").GetComponent<MeshRenderer>().enabled);
        Assert.Equal(Pieces(11), Tiles().OrderBy(t => int.Parse(t.Split('(', ')')[1])));
    }

    [Fact]
    public void SolvingEndsThePuzzleSharesAndMovesOn()
    {
        Choose();
        Do("click levelSelect2", "wait 1");
        var pieces = Pieces(1);
        for (int i = 0; i < 25; i++)
        {
            // Finds where piece i now lies and clicks both tiles; each pair of clicks is expected
            // to swap them.
            var j = Array.IndexOf(Tiles(), pieces[i]);
            if (j != i) Do("click " + Tile(i), "click " + Tile(j));
        }
        Assert.Equal(pieces, Tiles());
        // The share call is checked to be absent right after this click and present once after 2.1
        // s, 105 frames.
        Do("click " + Tile(0));
        Assert.DoesNotContain(AndroidJavaObject.calls, c => c.StartsWith("currentActivity.openShare("));
        Do("wait 2.1");
        Assert.Single(AndroidJavaObject.calls, c => c.StartsWith("currentActivity.openShare("));
        Assert.True(GameObject.Find("background").activeSelf && Shown("levelSelect1"));
        Do("wait 1.1");
        Assert.Equal(new[] { "level1", "level2", "level3" }, Slots());
    }

    [Fact]
    public void BackKeyLeavesThePuzzleThenTheCarouselThenQuits()
    {
        Choose();
        // Escape in the puzzle is expected to fade tile 0 below alpha 0.05 and bring the carousel
        // back without sharing.
        Do("click levelSelect2", "wait 1", "key Escape", "wait 1.1");
        Assert.True(GameObject.Find(Tile(0)).GetComponent<tk2dSprite>().color.a < 0.05f);
        Assert.True(GameObject.Find("background").activeSelf && Shown("levelSelect1"));
        Assert.DoesNotContain(AndroidJavaObject.calls, c => c.StartsWith("currentActivity.openShare("));
        Do("key Escape", "wait 0.6");
        Assert.Equal(1f, GameObject.Find("title").transform.localScale.x);
        Assert.False(Shown("levelSelect1"));
        // A third Escape quits, so Do returns false, and the quit message adds the last recorded
        // call.
        Assert.False(Play.Do("key Escape"));
        Assert.Equal("com.umeng.analytics.game.UMGameAgent.onKillProcess(currentActivity)", AndroidJavaObject.calls.Last());
    }

    [Fact]
    public void PauseResumeAndQuitReachUmeng()
    {
        Assert.True(Play.Load("GameScene"));
        // Cleared after the load so that only the pause, resume and quit calls are compared.
        AndroidJavaObject.calls.Clear();
        Do("resume", "pause", "resume");
        Assert.False(Play.Do("quit"));
        Assert.Equal(new[]
        {
            "com.umeng.analytics.game.UMGameAgent.onResume(currentActivity, YOUR_UMENG_APP_KEY, 360)",
            "com.umeng.analytics.game.UMGameAgent.onPause(currentActivity)",
            "com.umeng.analytics.game.UMGameAgent.onResume(currentActivity, YOUR_UMENG_APP_KEY, 360)",
            "com.umeng.analytics.game.UMGameAgent.onKillProcess(currentActivity)",
        }, AndroidJavaObject.calls);
    }

    [Fact]
    public void DemoSharesGivesFeedbackAndExits()
    {
        Assert.True(Play.Load("Demo"));
        AndroidJavaObject.calls.Clear();
        // Share and Feedback are clicked by their GUI button labels.
        Do("click Share", "click Feedback", "key Escape");
        Assert.Equal(new[] { "currentActivity.openShare(分享内容, 标题)", "currentActivity.ShowFeedback()", "currentActivity.exitSSW()" }, AndroidJavaObject.calls);
    }
}
