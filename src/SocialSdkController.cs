/*
 * Static bridge to the share functions of the Android activity: InitSocial passes the share
 * settings once, and OpenShare opens sharing with given content and an optional title.
 */
using UnityEngine;

public class SocialSdkController {
    public static void InitSocial(string umengAppKey,string title, string content,
        string url, bool useQQ, bool useWeixin, bool useWeibo)
    {
        // The array fills Call's params argument, so Java receives seven separate arguments in
        // this order, with the three bools boxed and arriving as booleans.
        object[] param = new object[7] { umengAppKey, title, content, url,
            useQQ,useWeixin,useWeibo};
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("initShare", param);
    }

    public static void OpenShare(string shareContent, string shareTitle)
    {
        Debug.Log(shareTitle);
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("openShare", shareContent, shareTitle);
        }
    }

    public static void OpenShare(string shareContent)
    {
        // The one-argument form sends an empty title, not null.
        OpenShare(shareContent, string.Empty);
    }
}
