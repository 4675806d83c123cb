/*
 * Logs in through ShareSDK for WeChat and QQ. A successful user-info response is turned into the
 * platform's name and fed into DoSDKLoginCallback, which reads the stored auth info, builds a
 * token, sends it to the server through NetMgr and shows the login loading screen. On quit it
 * clears the manager's type and instance.
 */
using System;
using System.Collections;
using cn.sharesdk.unity3d;

using MileZa.Net;

public class SDKShare : SDKBase
{
    /// <summary>
    /// ShareSDK object whose auth info is read after a successful login.
    /// </summary>
    private ShareSDK ssdk;
    public SDKShare()
    {
    }

    public override void DoLogin(string strParam)
    {
    }

    /// <summary>
    /// On success the platform enum becomes its name, e.g. PlatformType.QQ becomes "QQ", so it can
    /// use the string-based login callback; failure and cancel are only logged.
    /// </summary>
    public override void DoGetUserInfoCallback(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            DoSDKLoginCallback(Enum.GetName(typeof(PlatformType), type));
        }
        else if (state == ResponseState.Fail)
        {
           UnityEngine.Debug.Log ("fail! error code = " + result["error_code"] + "; error msg = " + result["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            UnityEngine.Debug.Log("cancel !");
        }
    }

    public override void DoSDKLoginCallback(string strParam)
    {
        // Enum.Parse throws if strParam is not a PlatformType name.
        PlatformType type = (PlatformType)Enum.Parse(typeof(PlatformType), strParam);

        Hashtable datas = ssdk.GetAuthInfo(type);
        string _token = string.Empty;
        switch (type)
        {
            case PlatformType.WeChat:
                {
                    _token = datas["token"].ToString();
                    NetMgr.GetSingletonPtr().SendSDKLogin(_token, (int)SDKEntryType.WECHAT);
                    break;
                }
            case PlatformType.QQ:
                {
                    // QQ sends token and uid joined by a comma, e.g. "abc" and "42" give "abc,42";
                    // WeChat sends the token alone.
                    _token = string.Format("{0},{1}", datas["token"], datas["uid"]);
                    NetMgr.GetSingletonPtr().SendSDKLogin(_token, (int)SDKEntryType.QQ);
                    break;
                }
            default:
                break;
        }
        // Shown for every platform, including those that sent no login above.
        LoadingUI.Instance.ShowLoading(5f, LoadingTypeE.em_Type_Login);
    }

    public override void DoSDKQuitCallback(string strParam)
    {
        // The type is cleared as well as the instance, so the manager's next getSdkInstance
        // returns null instead of rebuilding an SDKShare.
        SDKManager.Instance.SDKTYPE = emSDKType.em_TYPE_NONE;
        SDKManager.Instance.SDKInstance = null;
    }
}
