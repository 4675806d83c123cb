/*
 * Drives the 360 channel's login and payment through the Android activity. DoLogin and DoPay call
 * the Java methods doSdkLogin and doSdkPay on UnityPlayer.currentActivity, and log any exception
 * without rethrowing it. The login result comes back as a comma-separated string to
 * DoSDKLoginCallback. That method closes the forced loading, then either clears the SDK type or
 * sends the token to the server on the QIHOO360 channel.
 */
using System;
using MileZa.Net;
using UnityEngine;

public class SDK360 : SDKBase
{
    public SDK360()
    {
    }

    public override void Reset()
    {
        base.Reset();

        // Besides the base reset, marks that no SDK is active, the same state a login status of -1
        // leaves.
        SDKManager.Instance.SDKTYPE = emSDKType.em_TYPE_NONE;
    }

    //Android
    public override void DoLogin(string strParam)
    {
        string ex = null;
        try
        {
            // Both Java handles are disposed right after the call. Failures are only logged, so
            // the caller goes on as if the request had been made.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("doSdkLogin");
            }
        }
        catch (UnityException e)
        {
            ex += e.StackTrace;
            Debug.LogError(e.Message + "\n" + ex);
        }
        catch (Exception e)
        {
            ex += e.StackTrace;
            Debug.LogError(e.Message + "\n" + ex);
        }
    }

    //参数见ShopDataMgr.Get360PayParam: 金额(分),商品名,价格,昵称,玩家ID,订单号
    public override void DoPay(string strParam)
    {
        string ex = null;
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("doSdkPay", strParam);
            }
        }
        catch (UnityException e)
        {
            ex += e.StackTrace;
            Debug.LogError(e.Message + "\n" + ex);
        }
        catch (Exception e)
        {
            ex += e.StackTrace;
            Debug.LogError(e.Message + "\n" + ex);
        }
    }

    public override void DoSDKLoginCallback(string strParam)
    {
        // Expects "status,token": "0,abc" gives status 0 and token "abc". A status of -1 clears
        // the SDK type, and any other status only closes the loading. A non-numeric status, or a 0
        // with no token, throws.
        string[] strArr = strParam.Split(',');

        int status = int.Parse(strArr[0]);

        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
        if (status == -1)
        {
            SDKManager.Instance.SDKTYPE = emSDKType.em_TYPE_NONE;
        }
        else if (status == 0)
        {
            LoadingUI.Instance.ShowLoading(5f, LoadingTypeE.em_Type_Common);
            string token = strArr[1];

            // The token is sent only from the login or lobby state; otherwise the method returns
            // with the 5-second loading already shown.
            if (gameInfo.getInstance().CurrentState != gameConfig.GameState.OnLogin && gameInfo.getInstance().CurrentState != gameConfig.GameState.OnMiddleUI)
            {
                return;
            }
            NetMgr.GetSingletonPtr().SendSDKLogin(token, Defines.LoginChannel.CHANNEL_QIHOO360);
        }
    }
}
