/*
 * Wraps the analytics agent's Java class behind static calls. The Java class and the activity are
 * fetched once, lazily, in SingletonHolder's static constructor the first time Agent or Context is
 * read, and every later call reuses them. InitUmeng must come before EasySDK's resume and pause
 * calls, because it sets channel and sends init.
 */
using UMGameAnalyticsLibForAndroid;
using UnityEngine;

public class UmengController {
    /// <summary>
    /// Null until InitUmeng stores a fixed value, and read by EasySDK and SSWPlatform.
    /// </summary>
    public static string channel = null;

    #region 初始化相关
    //初始化时调用一次
    public static void InitUmeng(string appkey)
    {
        channel = "360";
        UMGameAgentInit();
        // Sent only after init, so the agent is initialised when the level starts.
        Agent.CallStatic("startLevel", "Game");
    }
    #endregion
    public static void UmengFeedBack()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("ShowFeedback");
        }
    }

    private static class SingletonHolder
    {
        public static AndroidJavaClass instance_mobclick;
        public static AndroidJavaObject instance_context;

        // 静态构造函数,运行期只执行一次
        static SingletonHolder()
        {
            // 取得UMGameAgent的Class
            instance_mobclick = new AndroidJavaClass("com.umeng.analytics.game.UMGameAgent");
            // The tool gets the Java class before the activity is fetched below.
            UMGameAnalyticsTool.Init(instance_mobclick);
            // 取得unity的Activity，相当于Android 的this
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                // Only the UnityPlayer class wrapper is disposed; the activity reference is kept
                // for the rest of the run.
                instance_context = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }
    // 访问器
    protected static AndroidJavaClass Agent
    {
        get
        {
            return SingletonHolder.instance_mobclick;

        }
    }

    protected static AndroidJavaObject Context
    {
        get
        {

            return SingletonHolder.instance_context;
        }
    }
    //初始化方法
    public static void UMGameAgentInit()
    {
        Agent.CallStatic("init", Context);
    }
    
    public static void onResume()
    {
        Agent.CallStatic("onResume", Context);
    }

    /// <summary>
    /// This overload, used by EasySDK, also passes the app key and channel.
    /// </summary>
    public static void onResume(string appkey, string channelId)
    {
        Agent.CallStatic("onResume", Context, appkey, channelId);
    }

    public static void onPause()
    {
        Agent.CallStatic("onPause", Context);
    }

    public static void onKillProcess()
    {
        Agent.CallStatic("onKillProcess", Context);
    }
}
