/*
 * Sends a channel ID to the Android activity's initAppChannel method, which only exists when
 * running on Android.
 */
using UnityEngine;

public class BaiduController {

    public static void InitBaidu(string channelID)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("initAppChannel", channelID);   
    }
}
