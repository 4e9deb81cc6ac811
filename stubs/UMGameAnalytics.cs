// Stand-in for Umeng's analytics helper for Unity (UMGameAnalyticsLibForAndroid): the app's Android side is a
// stand-in too, so there is nothing to prepare.
using UnityEngine;

namespace UMGameAnalyticsLibForAndroid
{
    public static class UMGameAnalyticsTool
    {
        public static void Init(AndroidJavaClass agent) { }
    }
}
