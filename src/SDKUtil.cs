/*
 * Rewrites SDK settings into the project's plugin files: AndroidManifest.xml for Android and
 * MyParameters.h for iOS. Each config method first reads the whole file through a read method that
 * replaces matching lines, then saveFile writes the result back to the same path. The reader is
 * closed before the file is truncated. Matching is by substring on each line, and a matched line
 * is replaced whole, so its indentation and anything else on it are lost.
 */
using UnityEngine;
using System.IO;

public class SDKUtil {
    public SDKUtil()
    {

    }
    /// <summary>
    /// 修改方法
    /// </summary>
    /// <param name="shareimg"></param>
    /// <param name="umengAppKey"></param>
    /// <param name="weixinAppId"></param>
    /// <param name="weixinAppSecret"></param>
    /// <param name="qqAppId"></param>
    /// <param name="qqAppSecret"></param>
       public static void AndriodConfig(Texture2D shareimg,
                                  string umengAppKey,
                                  string weixinAppId,
                                  string weixinAppSecret,
                                  string qqAppId,
                                  string qqAppSecret,
                                                      string orientationStr)
    {
        //Androidmainfest
        var path_AndroidMainfest = Application.dataPath + "/Plugins/Android/AndroidManifest.xml";
        // The whole manifest is read into memory and closed before saveFile truncates the same
        // path.
        var text_AndroidMainfest = readAndriodFile(path_AndroidMainfest,umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret, orientationStr);
        saveFile(path_AndroidMainfest, text_AndroidMainfest);
        // When there is no image, the manifest is still rewritten and only the image step is
        // skipped with an error log.
        if(shareimg!= null)
        {
            // EncodeToPNG needs the texture marked readable in its import settings, otherwise it
            // throws before the file is touched.
            var path_shareimg = Application.dataPath + "/Plugins/Android/res/drawable-ldpi/shareimg.jpg";
            // Encoded before the file is opened, since FileMode.Create truncates any existing file at
            // this path.
            byte[] png = shareimg.EncodeToPNG();
            BinaryWriter writer = new BinaryWriter(new FileStream(path_shareimg, FileMode.Create));
            writer.Write(png);
            writer.Flush();
            writer.Close();
            Debug.Log("commit succuss");
        }
        else
        {
            Debug.LogError("请先把要分享的图片设置成readable，然后拖到EasySDK的shareimg");
        }
    }

    public static void IOSConfig(string umengAppKey, string weixinAppId,
                    string weixinAppSecret, string qqAppId, string qqAppSecret, string shareTitle, string shareUrl, string adsMogoKey)
    {
        var path_MyParameters = Application.dataPath + "/Plugins/iOS/MyParameters.h";
        // Values that are null or empty leave their placeholder line unchanged in the header.
        var text_MyParameters = readIOSFile(path_MyParameters, umengAppKey, weixinAppId, weixinAppSecret, qqAppId, qqAppSecret, shareTitle, shareUrl,adsMogoKey);
        saveFile(path_MyParameters, text_MyParameters);
    }

    public static string readAndriodFile(string path, string umengAppKey, string weixinAppId, string weixinAppSecret, string qqAppId, string qqAppSecret,string orientationStr)
    {
        StreamReader reader = File.OpenText(path);
        var tempText = string.Empty;
        string line;
        // The text is rebuilt by concatenation with "\n" after every line, so the output uses \n
        // endings and ends with a newline whatever the input used.
        while ((line = reader.ReadLine()) != null)
        {
            if (line.Contains("UMENG_APPKEY") && line.Contains("meta-data"))
            {
                // Unlike the QQ lines, these three are not checked for null; a null value
                // concatenates as empty and gives android:value="".
                line = "<meta-data android:name=\"UMENG_APPKEY\" android:value=\"" + umengAppKey + "\"/>";
            }
            if (line.Contains("weixinAppID") && line.Contains("meta-data"))
            {
                line = "<meta-data android:name=\"weixinAppID\" android:value=\"" + weixinAppId + "\"/>";
            }
            if (line.Contains("weixinAppSecret") && line.Contains("meta-data"))
            {
                line = "<meta-data android:name=\"weixinAppSecret\" android:value=\"" + weixinAppSecret + "\"/>";
            }
            // For the QQ entries, a null value keeps the existing line, but an empty string still
            // overwrites it with an empty value.
            if (line.Contains("qqAppID") && line.Contains("meta-data") && qqAppId != null)
            {
                line = "<meta-data android:name=\"qqAppID\" android:value=\"" + qqAppId + "\"/>";
            }
            if (line.Contains("qqAppSecret") && line.Contains("meta-data") && qqAppSecret != null)
            {
                line = "<meta-data android:name=\"qqAppSecret\" android:value=\"" + qqAppSecret + "\"/>";
            }

            if (line.Contains("android:screenOrientation"))
            {
                // "LandscapeLeft" or "AutoRotation" becomes "landscape", and "PortraitUpsideDown"
                // becomes "portrait". Other values such as "Custom" pass through unchanged.
                // Because orientationStr is reassigned, later orientation lines get the already
                // mapped value.
                if (orientationStr.Contains("Landscape") || orientationStr.Contains("AutoRotation"))
                {
                    orientationStr = "landscape";
                }
                if (orientationStr.Contains("Portrait"))
                {
                    orientationStr = "portrait";
                }
                // The replacement keeps only this attribute, so any other attributes sharing the
                // line are dropped.
                line = "android:screenOrientation=\"" + orientationStr + "\"";
            }

            tempText = tempText + line + "\n";
        }
        reader.Close();
        reader.Dispose();
        return tempText;
    }

    public static string readIOSFile(string path, string umengAppKey, string weixinAppId,
        string weixinAppSecret, string qqAppId, string qqAppSecret, string shareTitle, string shareUrl, string adsMogoKey)
    {
        string tempText = string.Empty;
        StreamReader reader = File.OpenText(path);
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            // In the iOS header, only non-empty values overwrite, and the whole line becomes a
            // fresh NSString declaration.
            if (line.Contains("*umengAppKey") && umengAppKey != null && umengAppKey != string.Empty)
            {
                line = "NSString *umengAppKey = @\"" + umengAppKey + "\";";
            }
            if (line.Contains("*weixinAppId") && weixinAppId != null && weixinAppId != string.Empty)
            {
                line = "NSString *weixinAppId = @\"" + weixinAppId + "\";";
            }
            if (line.Contains("*weixinAppSecret") && weixinAppSecret != null && weixinAppSecret != string.Empty)
            {
                line = "NSString *weixinAppSecret = @\"" + weixinAppSecret + "\";";
            }
            if (line.Contains("*qqAppId") && qqAppId != null && qqAppId != string.Empty)
            {
                line = "NSString *qqAppId = @\"" + qqAppId + "\";";
            }
            if (line.Contains("*qqAppSecret") && qqAppSecret != null && qqAppSecret != string.Empty)
            {
                line = "NSString *qqAppSecret = @\"" + qqAppSecret + "\";";
            }
            if (line.Contains("*shareTitle") && shareTitle != null && shareTitle != string.Empty)
            {
                line = "NSString *shareTitle = @\"" + shareTitle + "\";";
            }
            if (line.Contains("*shareUrl") && shareUrl != null && shareUrl != string.Empty)
            {
                line = "NSString *shareUrl = @\"" + shareUrl + "\";";
            }
            // Matching is case-sensitive, so the header line must spell "*adsMogokey" with a
            // lower-case k.
            if (line.Contains("*adsMogokey") && adsMogoKey != null && adsMogoKey != string.Empty)
            {
                line = "NSString *adsMogokey = @\"" + adsMogoKey + "\";";
            }
            tempText = tempText + line + "\n";
        }
        reader.Close();
        reader.Dispose();
        return tempText;
    }

    public static void saveFile(string path, string text)
    {
        // FileMode.Create creates the file or truncates it. A StreamWriter over a stream writes
        // UTF-8 without a byte order mark.
        StreamWriter writer = new StreamWriter(new FileStream(path, FileMode.Create, FileAccess.Write));

        writer.Write(text);
        writer.Flush();
        writer.Close();
    }
}
