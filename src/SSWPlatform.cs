/*
 * Static bridge to methods on the Android activity. Each call fetches UnityPlayer.currentActivity
 * and invokes a Java method by name through JNI, so names and argument types must match the
 * activity's methods. InitSSWADS is the only conditional call: it reads UmengController.channel
 * and skips one excluded channel value. ReportScore releases its JNI wrappers at once through
 * using.
 */
using UnityEngine;

public class SSWPlatform {
    public static void InitSSW(string appid, string secret)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SSWInit", appid, secret);
    }

    public static void InitSSWADS(string appid)
    {
        Debug.Log("Start AD");
        // A null channel also passes this check, so ads still start if InitUmeng has not run.
        if (UmengController.channel != "OPPO")
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The second argument is a fixed string; only appid comes from the caller.
            jo.Call("initSSWAD", appid, "游戏大厅");
            Debug.Log("Init AD");
        }
        Debug.Log("End AD");
    }

    public static void ExitSSWADS()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("exitSSW");
    }

     public static void ReportScore(string score)
    {
         using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
         using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
         {
             jo.Call("SSWUpdateScore", score);
         }
    }

    public static void ShowRank()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SSWShowRank");
    }

    /// <summary>
    /// The ShowRank overloads reach Java overloads by argument count and type, with bool passed as
    /// boolean and string as String.
    /// </summary>
    public static void ShowRank(bool order)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SSWShowRank", order);
    }

    public static void ShowRank(bool order,string mode)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("SSWShowRank", order,mode);
    }
}
