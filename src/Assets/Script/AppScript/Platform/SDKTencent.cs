/*
 * Connects an Android login and payment SDK to the game. DoLogin, DoQuit and DoPay call methods on
 * the current Unity activity through AndroidJavaObject, and the SDK reports back through
 * DoSDKLoginCallback and DoSDKPayCallback as comma-separated strings. A successful login callback
 * stores five credentials, which GetPayChannelInfo later joins, and asks the server to log in. A
 * successful pay callback adds an order to the inherited order table and sends it to the server.
 * Update resends every order in the table every 30 seconds, and Reset clears the table, the
 * credentials and the manager's SDK type.
 */
using System;
using UnityEngine;
using Defines;
using MileZa.Net;
public class SDKTencent : SDKBase
{
    /// <summary>
    /// Credentials from login callback fields 2 to 6. They stay empty until a successful login and
    /// are emptied again by Reset.
    /// </summary>
    private string m_strToken = string.Empty;
    private string m_strOpenID = string.Empty;
    private string m_strPf = string.Empty;
    private string m_strPfkey = string.Empty;
    private string m_strPayToken = string.Empty;

    public SDKTencent()
    {

    }

    /// <summary>
    /// 获取支付凭证
    /// </summary>
    /// <returns></returns>
    public override string GetPayChannelInfo()
    {
        // The order is token, open ID, pf, pf key, pay token. Before login this yields four bare
        // commas.
        return m_strToken + "," + m_strOpenID + ","
            + m_strPf + "," + m_strPfkey + "," + m_strPayToken;
    }

    /// <summary>
    /// 添加订单号
    /// </summary>
    /// <param name="strParam">订单信息</param>
    /// <returns></returns>
    public override string AddOrderID(string strParam)
    {
        // If the first ID is taken, a second one is drawn. If that one is taken too, the method
        // calls itself until a free ID turns up.
        string strOrderId= Global.Instance.GetRandomIDByTime();
        if (m_dicOrderID.ContainsKey(strOrderId))
            strOrderId= Global.Instance.GetRandomIDByTime();

        // Restarting the timer when the table goes from empty to one entry makes the first resend
        // come a full 30 seconds after this order.
        if (m_dicOrderID.Count <= 0)
            m_fTimeInterval = 0.0f;

        if (!m_dicOrderID.ContainsKey(strOrderId))
        {
            // The stored value is the order ID followed by the caller's fields, so pay callback
            // fields 3 to 13 land at indices 1 to 11 here.
            strParam = strOrderId + "," + strParam;
            m_dicOrderID.Add(strOrderId, strParam);
        }
        else
        {
            strOrderId = AddOrderID(strParam);
        }

        return strOrderId;
    }

    /// <summary>
    /// 订单管理update
    /// </summary>
    public override void Update()
    {
        // With no orders the timer is not advanced, so it holds its value until AddOrderID resets
        // it.
        if (m_dicOrderID.Count <= 0)
            return;

        m_fTimeInterval += UnityEngine.Time.deltaTime;
        // The resend happens once the accumulated time passes 30 seconds. The timer then restarts
        // from zero, dropping any overshoot.
        if (m_fTimeInterval <= 30.0f)
            return;

        m_fTimeInterval = 0.0f;

        foreach (var key in m_dicOrderID.Keys)
        {
            string[] astr = m_dicOrderID[key].Split(',');
            // Index 8 here is pay callback field 10: the callback's fields 0 to 2 are dropped and
            // the order ID is prepended, so 10 - 3 + 1 = 8. Indices 9 to 11 shift the same way.
            int productNum = int.Parse(astr[8]);
            int ipayway = int.Parse(astr[9]);
            int channel = int.Parse(astr[10]);
            int toollevel = int.Parse(astr[11]);
            // The whole stored value, with the order ID first, is sent as the order payload.
            NetMgr.GetSingletonPtr().SendGetPayInfo(productNum, ipayway, channel, toollevel, m_dicOrderID[key]);
        }    
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public override  void Reset()
    {
	    base.Reset();
	    // Clearing pending orders stops Update's resends until a new order is added.
	    m_dicOrderID.Clear();
        m_strToken = string.Empty;
        m_strOpenID = string.Empty;
        m_strPf = string.Empty;
        m_strPfkey = string.Empty;
        m_strPayToken = string.Empty;
        // Marks no SDK as active, the same as a failed login callback does.
        Singleton<SDKManager>.Instance.SDKTYPE = emSDKType.em_TYPE_NONE;
    }
    /// <summary>
    /// 平台登录
    /// </summary>
    /// <param name="strParam"> value:平台</param>
    public override void DoLogin(string strParam)
    {
        string[] astr = strParam.Split(',');
        string strlog = null;
        // The first field is the login mode passed to the activity. It is parsed outside the try,
        // so a non-numeric value throws to the caller instead of being logged.
        int iCode = int.Parse(astr[0]);
        try
        {
            // Each call looks up the current activity anew and disposes both Java handles when
            // done.
            using (AndroidJavaClass androidjc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject androidjo = androidjc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                androidjo.Call("doSdkLogin", iCode);
            }
        }
        catch (UnityException e)
        {
            strlog += e.StackTrace;
            Debug.LogError(e.Message + "\n" + strlog);
        }
        catch (System.Exception e)
        {
            strlog += e.StackTrace;
            Debug.LogError(e.Message + "\n" + strlog);
        }
    }

    /// <summary>
    /// 退出
    /// </summary>
    /// <param name="strParam"></param>
    public override void DoQuit(string strParam)
    {
        string[] astr = strParam.Split(',');
        string strlog = null;
        try
        {
            using (AndroidJavaClass androidjc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject androidjo = androidjc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The activity's logout handler is called with no arguments.
                androidjo.Call("doLogoutHandle");
            }
        }
        catch (UnityException e)
        {
            strlog += e.StackTrace;
            Debug.LogError(e.Message + "\n" + strlog);
        }
        catch (System.Exception e)
        {
            strlog += e.StackTrace;
            Debug.LogError(e.Message + "\n" + strlog);
        }
    }

    /// <summary>
    /// 平台支付
    /// </summary>
    /// <param name="strParam"></param>
    public override void DoPay(string strParam)
    {
        string[] astr = strParam.Split(',');
        string strlog = null;
        try
        {
            // Field 7 is sent separately as the product name, alongside the full unchanged string.
            // Because this is inside the try, a string with fewer than eight fields is logged
            // rather than thrown.
            string proname = astr[7];
            using (AndroidJavaClass androidjc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject androidjo = androidjc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                androidjo.Call("doFixRecharge", proname, strParam);
            }
            // The 10-second loading overlay is shown only when the Java call returned.
            // DoSDKPayCallback closes it.
            LoadingUI.Instance.ShowLoading(10.0f, LoadingTypeE.em_Type_Common);
        }
        catch (UnityException e)
        {
            strlog += e.StackTrace;
            Debug.LogError(e.Message + "\n" + strlog);
        }
        catch (System.Exception e)
        {
            strlog += e.StackTrace;
            Debug.LogError(e.Message + "\n" + strlog);
        }
    }

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="strParam"></param>
    public override void DoSDKLoginCallback(string strParam)
    {
        // Layout: 0 status code, 1 channel, 2 token, 3 open ID, 4 pf, 5 pf key, 6 pay token.
        string[] astr = strParam.Split(',');
        int iSDKExceptionCode = int.Parse(astr[0]);
        // The forced loading overlay is closed before branching, so it clears whatever the status
        // code is.
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
        if (iSDKExceptionCode == 0)
        {
            LoadingUI.Instance.ShowLoading(5.0f, LoadingTypeE.em_Type_Common);
            string strChannel = astr[1];
            // Credentials are stored before the channel and state checks, so they stay set even
            // when those checks return without a server login.
            m_strToken = astr[2];
            m_strOpenID = astr[3];
            m_strPf = astr[4];
            m_strPfkey = astr[5];
            m_strPayToken = astr[6];
            string strAccessInfo = m_strToken + "," + m_strOpenID;
            int iHallID = 0;
            if (strChannel == "1")
            {           
                iHallID = LoginChannel.CHANNEL_YSDK_QQ;
                PayChannel = PayChannelE.Pay_Channel_And_QQ;
            }
            else if (strChannel == "2")
            {           
                iHallID = LoginChannel.CHANNEL_YSDK_WX;
                PayChannel = PayChannelE.Pay_Channel_And_WX;
            }
            else
            {
                // An unknown channel returns with the 5-second loading still shown and no server
                // login.
                return;
            }

            // The server login is sent only from the OnLogin or Start game states. In any other
            // state the callback just keeps the credentials.
            if(gameInfo.getInstance().CurrentState != gameConfig.GameState.OnLogin && 
                gameInfo.getInstance().CurrentState != gameConfig.GameState.Start )
            {
                return;
            }
            LoadingUI.Instance.ShowLoading(5.0f, LoadingTypeE.em_Type_Common);
            // The server gets only the token and open ID, plus the hall ID picked from channel "1"
            // or "2".
            NetMgr.GetSingletonPtr().SendSDKLogin(strAccessInfo, iHallID);
        }
        else
        {
            // Any nonzero status clears the active SDK. Codes 1001, 1004, 2002, 2003 and unlisted
            // codes then show nothing, and the others show a tip from the string table.
            Singleton<SDKManager>.Instance.SDKTYPE = emSDKType.em_TYPE_NONE;
            if (iSDKExceptionCode == 1001)
            {
            }
            else if (iSDKExceptionCode == 1002)
            {
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5902), false);
            }
            else if(iSDKExceptionCode == 1003)
            {
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5903), false);
            }
            else if (iSDKExceptionCode == 1004)
            {
            }
            else if (iSDKExceptionCode == 1005)
            {
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5905), false);
            }
            else if(iSDKExceptionCode == 2000)
            {
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5900), false);
            }
            else if (iSDKExceptionCode == 2001)
            {
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5911), false);
            }
            else if (iSDKExceptionCode == 2002)
            {
            }
            else if (iSDKExceptionCode == 2003)
            {
            }
            else if (iSDKExceptionCode == 2004)
            {
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5906), false);
            }
            else if(iSDKExceptionCode == 3100)
            {
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5907), false);
            }
            else if (iSDKExceptionCode == 3101)
            {
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5908), false);
            }            
        }
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    /// <param name="strParam"></param>
    public override void DoSDKPayCallback(string strParam)
    {
        string[] astr = strParam.Split(',');
        // Layout: 0 SDK status, 1 balance result, 3 to 13 the order payload, of which 10 to 13 are
        // product number, pay way, channel and tool level.
        int iSDKExceptionCode = int.Parse(astr[0]);
        int iCode = int.Parse(astr[1]);
        int iMTGlodNum = int.Parse(astr[9]);
        int iProductNum = int.Parse(astr[10]);
        int iPayWay = int.Parse(astr[11]);
        int iChannel = int.Parse(astr[12]);
        int iToolLevel = int.Parse(astr[13]);
        // The loading overlay shown by DoPay is closed before any branch.
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Common);
        if (iSDKExceptionCode == 0)
        {       
            switch(iCode)
            {
                case 0: //帐户余额-正常（有余额）
                {
                        // Fields 3 to 13 are rejoined without fields 0 to 2. AddOrderID prefixes
                        // the order ID, so for a payload a3..a13 the table holds id,a3..a13, and
                        // that same string goes to the server.
                        string strResult = astr[3] + "," + astr[4] + "," + astr[5] + "," + astr[6] + "," + astr[7] + "," + astr[8]
                        + "," + astr[9] + "," + astr[10] + "," + astr[11] + "," + astr[12] + "," + astr[13];
                        // Adding the order to the table first means Update also resends it every
                        // 30 seconds, besides this immediate send.
                        string strOrderid = AddOrderID(strResult);
                        LoadingUI.Instance.ShowLoading(10.0f, LoadingTypeE.em_Type_Common);
                        NetMgr.GetSingletonPtr().SendGetPayInfo(iProductNum, iPayWay, iChannel, iToolLevel, strOrderid + "," + strResult);
                }
                break;
                // Zero, short or failed balance results end here with no message.
                case 1: //帐户余额-正常（零）
                    break;
                case 2: //帐户余额-正常（小于商品金额）
                    break;
                case -1: //帐户余额-失败
                    break;
            }
        }
        else if (iSDKExceptionCode == -1)
        {
            // Only cancel (3100) and invalid token (4002) show a tip. Other codes, and SDK
            // statuses other than 0 and -1, are silent.
            switch (iCode)
            {
                case 3100: //支付用户取消支付
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5909), false);
                    break;
                case 4001: //未授权
                    break;
                case 4002: //token无效
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5910), false);
                    break;
                case -1: //PAYtoken无效
                    break;
            }
        }
    }
}
