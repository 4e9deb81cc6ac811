/*
 * Exercises the game's audio, settings, SDK, event, tween and camera scripts through the engine
 * types, one scenario per test. Most tests begin with Engine.Load("GameScene") and then read what
 * the scripts leave behind: PlayerPrefs keys, AudioSource volumes, console text, rewritten plugin
 * files and the AndroidJavaObject.calls log. Singletons, PlayerPrefs, Console.Out and
 * Application.dataPath are shared static state, so tests run one at a time and restore what they
 * swap.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static state, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    // What an action prints.
    internal static string Printed(Action action)
    {
        var was = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { action(); }
        finally { Console.SetOut(was); }
        return text.ToString();
    }

    /// <summary>
    /// GameObject.Find returns null when nothing has that name, so this only works after the script
    /// has created its object.
    /// </summary>
    static AudioSource Source(string name) { return GameObject.Find(name).GetComponent<AudioSource>(); }

    [Fact]
    public void SoundSettingsAreStoredAndFollowed()
    {
        Engine.Load("GameScene");
        new GameObject("Main Camera").tag = "MainCamera";
        // Clearing the private static instance field makes Instance build a fresh controller. That
        // controller reads the prefs set just below instead of reusing one from an earlier test.
        typeof(PlayerPrefsController).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PlayerPrefs.SetInt("Game_BGMusicState", (int)AudioState.turnOff);
        PlayerPrefs.SetInt("Game_ReviewState", (int)ReviewState.Off);
        var prefs = PlayerPrefsController.Instance;
        Assert.Equal(AudioState.turnOff, prefs.bgMusicState);
        // The sound effect key is not set here, and the controller still reports turnOn.
        Assert.Equal(AudioState.turnOn, prefs.soundEffectState);

        // The first toggle turns music on from the stored turnOff, so playing gives volume 0.4.
        // The next toggle sets the volume to 0 and stores turnOff, and the third one restores 0.4.
        prefs.ChangeBgMusicState();
        BackgroundMusicController.Instance.Play(new AudioClip { name = "bg" });
        Assert.Equal(0.4f, Source("BackgroundMusicController").volume);
        prefs.ChangeBgMusicState();
        Assert.Equal(0f, Source("BackgroundMusicController").volume);
        Assert.Equal((int)AudioState.turnOff, PlayerPrefs.GetInt("Game_BGMusicState"));
        prefs.ChangeBgMusicState();
        Assert.Equal(0.4f, Source("BackgroundMusicController").volume);

        // Sound effects use volume 0.5. Toggling mutes them and stores turnOff, and toggling again
        // restores 0.5.
        EffectMusicController.Instance.PlayButtonAudio();
        Assert.Equal(0.5f, Source("AudioController").volume);
        prefs.ChangeSoundEffectState();
        Assert.Equal(0f, Source("AudioController").volume);
        Assert.Equal((int)AudioState.turnOff, PlayerPrefs.GetInt("Game_SoundEffectState"));
        prefs.ChangeSoundEffectState();
        Assert.Equal(0.5f, Source("AudioController").volume);

        // The review state starts from the stored Off. After two calls, both the field and the
        // pref read On.
        prefs.ChangeReviewState();
        prefs.ChangeReviewState();
        Assert.Equal(ReviewState.On, prefs.reviewState);
        Assert.Equal((int)ReviewState.On, PlayerPrefs.GetInt("Game_ReviewState"));
    }

    [Fact]
    public void BackgroundMusicRestartsOnlyForAnotherClip()
    {
        Engine.Load("GameScene");
        new GameObject("Main Camera").tag = "MainCamera";
        AudioClip one = new AudioClip { name = "one" }, two = new AudioClip { name = "two" };
        var printed = Printed(() =>
        {
            BackgroundMusicController.Instance.Play(one);
            BackgroundMusicController.Instance.Play(one);
            BackgroundMusicController.Instance.Play(two);
        });
        // Only lines containing " plays " count, and the fourth space-separated token is taken as
        // the clip name. Playing "one" twice must log once, while switching to "two" logs again.
        Assert.Equal(new[] { "one", "two" }, printed.Split('\n').Where(l => l.Contains(" plays ")).Select(l => l.Split(' ')[3]));
        Assert.True(Source("BackgroundMusicController").isPlaying);
    }

    /// <summary>
    /// Copies every file under from, rebuilding its relative subfolders under to. File.Copy throws
    /// if a target exists, so to should be a fresh folder, such as the new Guid path used below.
    /// </summary>
    static string Copy(string from, string to)
    {
        foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        return to;
    }

    [Fact]
    public void SdkConfigRewritesTheManifestAndTheHeader()
    {
        var root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "Assets"))) root = Path.GetDirectoryName(root);
        var was = Application.dataPath;
        // Pointing dataPath at a temporary copy keeps the config rewrites away from the project's
        // real plugin files. The finally block deletes the copy and restores the path.
        Application.dataPath = Copy(Path.Combine(root, "Assets"), Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
        try
        {
            Engine.Load("GameScene");
            var sdk = new GameObject("EasySDK").AddComponent<EasySDK>();
            sdk.umengAppKey = "key1";
            sdk.weixinAppId = "wx2";
            sdk.weixinAppSecret = "wxs3";
            sdk.qqAppId = "qq4";
            // An empty QQ secret is written as an empty manifest value, but the header keeps its
            // YOUR_QQ_APP_SECRET text.
            sdk.qqAppSecret = "";
            sdk.shareTitle = "title5";
            sdk.shareUrl = "url6";
            sdk.shareimg = new Texture2D(4, 4);
            sdk.SSWSdkConfig("LandscapeLeft");

            var manifest = File.ReadAllLines(Application.dataPath + "/Plugins/Android/AndroidManifest.xml");
            foreach (var key in new[] { "UMENG_APPKEY=key1", "weixinAppID=wx2", "weixinAppSecret=wxs3", "qqAppID=qq4", "qqAppSecret=" })
                Assert.Contains(string.Format("<meta-data android:name=\"{0}\" android:value=\"{1}\"/>", key.Split('=')), manifest);
            // "LandscapeLeft" is written to the manifest as screenOrientation landscape.
            Assert.Contains("android:screenOrientation=\"landscape\"", manifest);
            var header = File.ReadAllLines(Application.dataPath + "/Plugins/iOS/MyParameters.h");
            foreach (var key in new[] { "umengAppKey=key1", "weixinAppId=wx2", "weixinAppSecret=wxs3", "qqAppId=qq4", "qqAppSecret=YOUR_QQ_APP_SECRET", "shareTitle=title5", "shareUrl=url6", "adsMogokey=YOUR_ADSMOGO_KEY" })
                Assert.Contains(string.Format("NSString *{0} = @\"{1}\";", key.Split('=')), header);
            var image = Application.dataPath + "/Plugins/Android/res/drawable-ldpi/shareimg.jpg";
            // The share image starts with the PNG signature even though its file name ends in
            // .jpg.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(image).Take(4));

            File.Delete(image);
            sdk.shareimg = null;
            // With no share image, the config prints an "error: " line and writes no image. It
            // still rewrites the manifest orientation, to portrait this time.
            Assert.Contains("error: ", Printed(() => sdk.SSWSdkConfig("Portrait")));
            Assert.False(File.Exists(image));
            Assert.Contains("android:screenOrientation=\"portrait\"", File.ReadAllLines(Application.dataPath + "/Plugins/Android/AndroidManifest.xml"));
        }
        finally
        {
            Directory.Delete(Application.dataPath, true);
            Application.dataPath = was;
        }
    }

    [Fact]
    public void SdkCallsReachTheAndroidSideInOrder()
    {
        Engine.Load("GameScene");
        // InitUmeng records two calls, init and then startLevel(Game).
        UmengController.InitUmeng("key");
        UmengController.onPause();
        UmengController.onResume();
        UmengController.UmengFeedBack();
        // OpenShare passes an empty second argument, and ShowRank() with no arguments records
        // SSWShowRank().
        SocialSdkController.OpenShare("text");
        SSWPlatform.ReportScore("12");
        SSWPlatform.ShowRank();
        SSWPlatform.ShowRank(true);
        SSWPlatform.ShowRank(false, "week");
        SSWPlatform.InitSSW("id", "secret");
        SSWPlatform.InitSSWADS("ads");
        // Once the channel is "OPPO", the second InitSSWADS call adds nothing to the log. Only the
        // first call's initSSWAD entry appears.
        UmengController.channel = "OPPO";
        SSWPlatform.InitSSWADS("oppo");
        BaiduController.InitBaidu("baidu");
        Assert.Equal(new[]
        {
            "com.umeng.analytics.game.UMGameAgent.init(currentActivity)",
            "com.umeng.analytics.game.UMGameAgent.startLevel(Game)",
            "com.umeng.analytics.game.UMGameAgent.onPause(currentActivity)",
            "com.umeng.analytics.game.UMGameAgent.onResume(currentActivity)",
            "currentActivity.ShowFeedback()",
            "currentActivity.openShare(text, )",
            "currentActivity.SSWUpdateScore(12)",
            "currentActivity.SSWShowRank()",
            "currentActivity.SSWShowRank(True)",
            "currentActivity.SSWShowRank(False, week)",
            "currentActivity.SSWInit(id, secret)",
            "currentActivity.initSSWAD(ads, 游戏大厅)",
            "currentActivity.initAppChannel(baidu)",
        }, AndroidJavaObject.calls);
    }

    [Fact]
    public void EachGameEventReachesItsOwnSubscribers()
    {
        // GameStart and gameStart are separate events with their own triggers. Counting each
        // subscriber separately shows that one trigger never reaches the other event's handlers.
        int start = 0, over = 0, lower = 0;
        GameEventManager.GameEvent onStart = () => start++, onOver = () => over++, onLower = () => lower++;
        GameEventManager.GameStart += onStart;
        GameEventManager.GameOver += onOver;
        GameEventManager.gameStart += onLower;
        GameEventManager.triggerGameStart();
        GameEventManager.triggerGameOver();
        GameEventManager.triggerGameOver();
        GameEventManager.triggergameStart();
        GameEventManager.GameStart -= onStart;
        GameEventManager.GameOver -= onOver;
        GameEventManager.gameStart -= onLower;
        // After unsubscribing, these triggers run with no handlers attached. They must not throw,
        // and they leave the counts at 1, 2 and 1.
        GameEventManager.triggerGameStart();
        GameEventManager.triggerGameOver();
        GameEventManager.triggergameStart();
        Assert.Equal(new[] { 1, 2, 1 }, new[] { start, over, lower });
    }

    [Fact]
    public void LevelBandEndsOnTheAccumulatedTarget()
    {
        Engine.Load("GameScene");
        var band = new GameObject("band");
        band.transform.position = new Vector3(1, 2, 0);
        var control = new GameObject("control").AddComponent<LevelBandControl>();
        control.LevelBand = band;
        Engine.Frame();
        // The second tween adds to the first target rather than to the current position. So x goes
        // from 1 to 1 + 3 + 2.5 = 6.5, and z ends at -0.11.
        control.TweenDeltaPos(3);
        control.TweenDeltaPos(2.5f);
        // Sixty frames are enough for both tweens to reach the final position.
        for (int i = 0; i < 60; i++) Engine.Frame();
        Assert.Equal(new Vector3(6.5f, 2, -0.11f), band.transform.position);
    }

    [Fact]
    public void CameraControllerFitsWidthAndTurnsMultiTouchOff()
    {
        Engine.Load("GameScene");
        var cam = new GameObject("Main Camera");
        cam.AddComponent<tk2dCamera>().resolutionOverride = new[] { new tk2dCameraResolutionOverride() };
        // Multi-touch is switched on first, so the assertion shows that adding CameraController
        // turns it off.
        Input.multiTouchEnabled = true;
        cam.AddComponent<CameraController>();
        // Adding the controller sets the first resolution override to FitWidth.
        Assert.Equal(tk2dCameraResolutionOverride.AutoScaleMode.FitWidth, cam.GetComponent<tk2dCamera>().resolutionOverride[0].autoScaleMode);
        Assert.False(Input.multiTouchEnabled);
    }
}
