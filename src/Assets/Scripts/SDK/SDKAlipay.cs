/*
 * Drives a channel SDK on Android from the game side. Each request method splits a comma-separated
 * argument string, gets the current Unity activity through JNI and calls a named Java method on
 * it. Exceptions raised inside that work are logged rather than passed on. The callback methods
 * take the comma-separated reply from Java and read a numeric status from its first field. On that
 * status they reset SDKManager's SDK type, forward a successful login to the server through
 * NetMgr, or end the application after a successful quit.
 */
using System;
using MileZa.Net;
using UnityEngine;

public class SDKAlipay : SDKBase
{
    public SDKAlipay()
    {
    }
    public static bool m_bSDKInit = false;

    public override void Update()
    {
        
    }

    /// <summary>
    /// Clears the base state first (pay channel, pending orders, time interval), then marks no SDK
    /// as active in SDKManager.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        SDKManager.Instance.SDKTYPE = emSDKType.em_TYPE_NONE;
    }

    //Android
    public override void DoLogin(string strParam)
    {
        // Split runs before the try, so a null strParam throws to the caller instead of being
        // logged.
        string[] strArr = strParam.Split(',');
        string ex = null;
        try
        {
            // UnityPlayer.currentActivity is the running Android activity. The using blocks
            // dispose both JNI wrappers, which releases their Java references even when Call
            // throws.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("doSdkLogin");
            }
        }
        catch (UnityException e)
        {
            // ex starts as null, and appending a string to null in C# gives just that string, so
            // the log line is the message followed by the stack trace.
            ex += e.StackTrace;
            Debug.LogError(e.Message + "\n" + ex);
        }
        catch (Exception e)
        {
            ex += e.StackTrace;
            Debug.LogError(e.Message + "\n" + ex);
        }
    }

    public override void DoPay(string strParam)
    {
        string[] strArr = strParam.Split(',');
        //strArr[0] -- Order ID
        //strArr[1] -- roleId
        //strArr[2] -- price * 100
        //strArr[3] -- roleCreateTime call from SDKManager
        //strArr[4] -- roleLevelUpTime call from SDKManager

       string ex = null;
        try
        {
            // All five fields are read inside the try. A string with fewer than five parts throws
            // IndexOutOfRangeException, which is logged, and no Java call is made.
            String orderID = strArr[0];
            String roleId = strArr[1];
            String price = strArr[2];
            String roleCreateTime = strArr[3];
            String roleLevelUpTime = strArr[4];

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Java receives the fields in a different order than they arrive: for
                // "A1,42,600,t1,t2" the call is doSdkPay("600", "42", "A1", "t1", "t2").
                jo.Call("doSdkPay", price, roleId, orderID, roleCreateTime, roleLevelUpTime);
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

    public static void DoAliQuit(string strParam)
    {
        string[] strArr = strParam.Split(',');
        string ex = null;
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Here doSdkExit is passed one empty-string argument, so JNI looks up a Java
                // method that takes a single String.
                jo.Call("doSdkExit",string.Empty);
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

    public override void DoLogout(string strParam)
    {
        string[] strArr = strParam.Split(',');
        string ex = null;
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("doSdkLogout");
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

    public override void DoUploadUserInfo(string strParam)
    {
        string[] strArr = strParam.Split(',');
        string ex = null;
        try
        {
            

            // Only the first field is read, as a long; a non-numeric value throws FormatException,
            // which is caught and logged. The other three values come from gameInfo: the user ID
            // (sent as the server ID string), the nickname and the level.
            long dataType = long.Parse(strArr[0]);

            string serverId = gameInfo.getInstance().UserId.ToString();
            string roleName = gameInfo.getInstance().UserSelf.NickName;
            int grade = gameInfo.getInstance().UserSelf.Level;

            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("doSubmitRoleData", serverId, roleName, grade, dataType);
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
        string[] strArr = strParam.Split(',');

        // Parsing happens outside any try, so an empty or non-numeric status field throws out of
        // the callback.
        int status = int.Parse(strArr[0]);

        // The forced loading view is closed for every status. Values other than -1 and 0 do
        // nothing beyond this.
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
        if (status == -1 )
        {
            SDKManager.Instance.SDKTYPE = emSDKType.em_TYPE_NONE;
        }
        else if (status == 0)
        {
            // On success a 5-second loading view is shown while the server login is pending.
            LoadingUI.Instance.ShowLoading(5f, LoadingTypeE.em_Type_Common);
            string strID = strArr[1];

            // The login is only sent from the login screen or the middle UI state; in any other
            // state the method returns after showing the loading view.
            if (gameInfo.getInstance().CurrentState != gameConfig.GameState.OnLogin && gameInfo.getInstance().CurrentState != gameConfig.GameState.OnMiddleUI)
            {
                return;
            }
            // The second field, the ID handed back by Java, is sent to the server with this
            // class's login channel.
            NetMgr.GetSingletonPtr().SendSDKLogin(strID, Defines.LoginChannel.CHANNEL_AND_ALI);
        }
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    public override void DoSDKPayCallback(string strParam)
    {
        string[] strArr = strParam.Split(',');
        // The first field is parsed as the status code and also kept as orderID. At least four
        // fields are needed, and with no try here a shorter string throws IndexOutOfRangeException
        // out of the method.
        int nCode = int.Parse(strArr[0]);
        String orderID = strArr[0];
        String roleId = strArr[1];
        String price = strArr[2];
        String roleCreateTime = strArr[3];
        if (nCode == 0)
        {


        }
        else if (nCode == -1)
        {
            //支付错误

        }
    }

    public static void DoAliSDKQuitCallback(string strParam)
    {
        string[] strArr = strParam.Split(',');
        int status = int.Parse(strArr[0]);
        if (status == 0)
        {
            // Application.Quit ends the player on device; inside the Unity editor it has no
            // effect.
            Application.Quit();
        }
        else if (status == -1)
        {
            
        }
    }

    public override void DoSDKLogoutCallback(string strParam)
    {
        string[] strArr = strParam.Split(',');
        int status = int.Parse(strArr[0]);
        if (status == 0)
        {

            // A successful logout marks no SDK as active; -1 or any other status leaves the type
            // unchanged.
            SDKManager.Instance.SDKTYPE = emSDKType.em_TYPE_NONE;
        }
        else if (status == -1)
        {

        }

    }
}
