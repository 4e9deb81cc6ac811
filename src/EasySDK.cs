/*
 * Persistent singleton that holds SDK keys and share settings from the Inspector and routes game
 * calls to the Android bridge classes. Awake keeps the first instance across scene loads and sends
 * the channel ID once. Start then sets up analytics, sharing and ads in a fixed order. Unity's
 * pause and quit callbacks forward to UmengController, and the static Call methods forward to
 * private wrappers that return early off Android. SSWSdkConfig writes the key settings into the
 * Android and iOS plugin files through SDKUtil.
 */
using UnityEngine;
using System.Runtime.InteropServices;

//在此调用cs函数
public class EasySDK : MonoBehaviour
{

    /// <summary>
    /// Set by Awake or by the Instance getter. The static Call methods read this field directly, so
    /// an EasySDK must have woken before them or they throw NullReferenceException.
    /// </summary>
    private static EasySDK instance;
    public Texture2D shareimg;

    //申请在umeng.com
    public string umengAppKey = "YOUR_UMENG_APP_KEY";
    public bool shareUseQQ = true;
    public bool shareUseWeixin = true;
    public bool shareUseWeibo = true;
    public string weixinAppId = "YOUR_WEIXIN_APP_ID";
    public string weixinAppSecret = "YOUR_WEIXIN_APP_SECRET";
    public string qqAppId = "YOUR_QQ_APP_ID";
    public string qqAppSecret = "YOUR_QQ_APP_SECRET";
    public string shareTitle = "分享标题";
    /// <summary>
    /// Being private and unmarked, this field and adsMogoKey are not serialized, so the Inspector
    /// cannot change them.
    /// </summary>
    string shareContent = "分享内容";
    public string shareUrl = "http://www.brivitra.com";
    string adsMogoKey = "YOUR_ADSMOGO_KEY";


    //  iOS的关联函数
    [DllImport("__Internal")]
    public static extern void _umengShare(string shareContent);

    [DllImport("__Internal")]
    public static extern void _umengFeedBack();

    [DllImport("__Internal")]
    public static extern void _initAds(int adsPoint);   //传入adsPoint参数

    [DllImport("__Internal")]
    public static extern void _showAds();

    [DllImport("__Internal")]
    public static extern void _hideAds();

    [DllImport("__Internal")]
    public static extern void _purchases(string productID);

    //初始化
    private void Start()
    {
        // The SDKs live in the app's Android side, so nothing is started in the editor or on iOS.
        if (Application.platform != RuntimePlatform.Android) return;
        // InitUmeng must run first because it sets UmengController.channel, which the onResume
        // call below and InitSSWADS both read.
        UmengController.InitUmeng(umengAppKey);
        UmengController.onResume(umengAppKey, UmengController.channel);
        SocialSdkController.InitSocial(umengAppKey, shareTitle, shareContent,
            shareUrl, shareUseQQ, shareUseWeixin, shareUseWeibo);
        // Runs after InitSocial and uses sswAppId, the Inspector value that is already loaded by
        // the time Start runs.
        SSWPlatform.InitSSWADS(sswAppId);
    }

    /// <summary>
    /// Lazily finds an existing EasySDK or creates one; creating it through AddComponent runs Awake
    /// immediately, which claims instance for the new object.
    /// </summary>
    public static EasySDK Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(EasySDK)) as EasySDK;
                if (instance == null)
                {
                    instance = new GameObject("EasySDK").AddComponent<EasySDK>();
                }
            }
            return instance;
        }
    }

    private void Awake()
    {
        Debug.Log("awake+++++++EasySDK");
        // 初始化代码放在这里，确保只执行一次
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // Only the first instance sends channelID, before any Start has run.
            if (Application.platform == RuntimePlatform.Android) BaiduController.InitBaidu(channelID);
        }
        else if (instance != this)
        {
            // Later copies destroy themselves and return, so a scene can hold an EasySDK without
            // creating a second live instance.
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Unity passes true when the app goes to the background and false when it comes back,
    /// also once at startup.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (Application.platform != RuntimePlatform.Android) return;
        if (isPause)
        {
            UmengController.onPause();
        }
        else
        {
            // On resume, the key and the channel set earlier by InitUmeng are passed again.
            UmengController.onResume(umengAppKey, UmengController.channel);
        }
    }

    private void OnApplicationQuit()
    {
        if (Application.platform != RuntimePlatform.Android) return;
        UmengController.onKillProcess();
    }

    void UmengShare(string shareContent)
    {
        if (Application.platform != RuntimePlatform.Android) return;
        SocialSdkController.OpenShare(shareContent);
    }
    void UmengShare(string shareContent, string shareTitle)
    {
        if (Application.platform != RuntimePlatform.Android) return;
        SocialSdkController.OpenShare(shareContent, shareTitle);
    }

    void UmengFeedBack()
    {
        if (Application.platform != RuntimePlatform.Android) return;
        UmengController.UmengFeedBack();
    }
    void ExitSSW()
    {
        if (Application.platform != RuntimePlatform.Android) return;
        SSWPlatform.ExitSSWADS();
    }
    #region CallEasySDK

    /// <summary>
    /// 调用友盟分享
    /// </summary>
    /// <param name="shareContent">分享内容.</param>
    public static void CallShare(string shareContent)
    {
        // Goes through the field, not Instance, so no object is created here if none exists.
        instance.UmengShare(shareContent);
    }
    public static void CallShare(string shareContent, string shareTitle)
    {
        instance.UmengShare(shareContent, shareTitle);
    }

    /// <summary>
    /// 调用友盟反馈.
    /// </summary>
    public static void CallFeedBack()
    {
        instance.UmengFeedBack();
    }

    public static void CallInitAds(int adsPoint)
    {
    }

    public static void CallShowAds()
    {
    }

    public static void CallHideAds()
    {
    }

    public static void CallPurchases(string productID)
    {
    }
    #endregion

    //调用各个SDK的配置信息文件
    public void SSWSdkConfig(string orientationStr)
    {
        // One call writes both the Android manifest and the iOS header; only the Android side uses
        // orientationStr and shareimg.
        SDKUtil.AndriodConfig(shareimg, umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret, orientationStr);
        SDKUtil.IOSConfig(umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret, shareTitle, shareUrl, adsMogoKey);
    }

    /// <summary>
    /// These callbacks only log; their names must match whatever sends them, since they are looked
    /// up by name.
    /// </summary>
    public void ShareCallBack()
    {
        Debug.Log("UnityShareCallBack");
    }
    public void ShareCallBackFailed()
    {
        Debug.Log("UnityShareCallBackFailed");
    }
    public void PaySuccess(string productID)
    {
        Debug.Log("PaySuccess-" + productID);
    }
    public void PayFailed(string productID)
    {
        Debug.Log("PayFailed-" + productID);
    }

    //脚本调用EasySDK方法
    public static void CallExit()
    {
        instance.ExitSSW();
    }


    #region SSW

    public string sswAppId = string.Empty;
    public string sswAppkey = string.Empty;
    public string channelID = "testmarket";
    #endregion
}
