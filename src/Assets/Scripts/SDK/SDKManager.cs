/*
 * Holds a single platform SDK object, picked by SDKTYPE, and forwards login, account switch, pay,
 * quit and logout requests and their callbacks to it. getSdkInstance creates that object lazily on
 * first use, so SDKTYPE must be set before the first request. Once created, the object stays even
 * if SDKTYPE changes, until Reset or an assignment of null to SDKInstance clears it. Request
 * methods may create the SDK, while callbacks, pay-channel queries and RemoveOrderID only read the
 * cached field and do nothing, or return empty or unknown, when none exists.
 */
using cn.sharesdk.unity3d;
using System.Collections;

public class SDKManager : Singleton<SDKManager>
{
    /// <summary>
    /// Cached SDK object; null until getSdkInstance builds it or SDKInstance is assigned.
    /// </summary>
    private SDKBase m_instSDK;
    /// <summary>
    /// Chooses which concrete SDK getSdkInstance builds; em_TYPE_NONE yields no instance.
    /// </summary>
    private emSDKType m_emType = emSDKType.em_TYPE_NONE;

    public SDKManager()
    {
    }

    /// <summary>
    /// Lets the current SDK clean up, then drops it so the next request rebuilds from SDKTYPE,
    /// which is left unchanged.
    /// </summary>
    public void Reset()
    {
        if (m_instSDK != null)
        {
            m_instSDK.Reset();
        }
        m_instSDK = null;
    }

    /// <summary>
    /// Forwards the tick only to an existing SDK and never creates one.
    /// </summary>
    public void Update()
    {
        if (m_instSDK == null)
        {
            return;
        }
        m_instSDK.Update();
    }

    public emSDKType SDKTYPE
    {
        get { return m_emType; }
        set { m_emType = value; }
    }

    /// <summary>
    /// Reading goes through getSdkInstance and so may build an SDK; assigning null forces a rebuild
    /// from SDKTYPE on the next read.
    /// </summary>
    public SDKBase SDKInstance
    {
        get { return getSdkInstance(); }
        set { m_instSDK = value; }
    }

    public SDKBase getSdkInstance()
    {
        if (m_instSDK != null)
        {
            return m_instSDK;
        }
        // Example: with SDKTYPE set to em_TYPE_OPPO and nothing cached, the first call builds an
        // SDKOppo, and later calls return that same object. A type with no case here leaves the
        // field null, and callers then skip their request.
        switch (m_emType)
        {
			case emSDKType.em_TYPE_NONE:
				m_instSDK = null;
				break;
			case emSDKType.em_TYPE_360:
				if (m_instSDK == null)
				{
					m_instSDK = new SDK360();
				}
				break;
			case emSDKType.em_TYPE_Tencent:
				if (m_instSDK == null)
				{
					m_instSDK = new SDKTencent();
				}
				break;
			case emSDKType.em_TYPE_SHARE:
				if (m_instSDK == null)
				{
					m_instSDK = new SDKShare();
				}
				break;
			case emSDKType.em_TYPE_ALIPAY:
				if (m_instSDK == null)
				{
					m_instSDK = new SDKAlipay();
				}
				break;
			case emSDKType.em_TYPE_BAIDU:
				if (m_instSDK == null)
				{
					m_instSDK = new SDKBaiDu();
				}
				break;
			case emSDKType.em_TYPE_OPPO:
				if (m_instSDK == null)
				{
					m_instSDK = new SDKOppo();
				}
				break;
        }

        return m_instSDK;
    }

    /// <summary>
    /// Reads the field directly, so it returns an empty string when no SDK has been created yet.
    /// </summary>
    public string GetPayChannelInfo()
    {
        if (m_instSDK != null)
        {
            return m_instSDK.GetPayChannelInfo();
        }
        return string.Empty;
    }

    public Defines.PayChannelE GetPayChannel()
    {
        if (m_instSDK != null)
        {
            return m_instSDK.PayChannel;
        }
        return Defines.PayChannelE.Pay_Channel_Unknown;
    }

    /// <summary>
    /// Request methods resolve the SDK lazily and silently do nothing when SDKTYPE selects none.
    /// </summary>
    public void DoSDKLogin(string strParam)
    {
        SDKBase instSDK = getSdkInstance();
        if (instSDK == null)
        {
            return;
        }

        instSDK.DoLogin(strParam);
    }

    public void DoSDKSwitchAccount(string strParam)
    {
        SDKBase instSDK = getSdkInstance();
        if (instSDK == null)
        {
            return;
        }
        instSDK.DoSwitchAccount(strParam);
    }

    public void DoSDKPay(string strParam)
    {
        SDKBase instSDK = getSdkInstance();

        if (instSDK == null)
        {
            return;
        }

        if (instSDK == null)
        {
            return;
        }

        instSDK.DoPay(strParam);
    }

    public void DoSDKQuit(string strParam)
    {
        SDKBase instSDK = getSdkInstance();
        if (instSDK == null)
        {
            return;
        }
        instSDK.DoQuit(strParam);
    }

    public void DoSDKLogout(string strParam)
    {
        SDKBase instSDK = getSdkInstance();
        if (instSDK == null)
        {
            return;
        }
        instSDK.DoLogout(strParam);
    }

    public void DoUploadUserInfo(string strParam)
    {
    }

    /////////////////////////////////////////////////////////////////////////////
    //  Android回调
    /////////////////////////////////////////////////////////////////////////////
    public void DoSDKInitCallback(string strParam)
    {
    }

    /// <summary>
    /// Callbacks use the cached field, not getSdkInstance, so a result that arrives after Reset or
    /// before any SDK exists is dropped instead of creating a new SDK.
    /// </summary>
    public void DoSDKLoginCallback(string strParam)
    {
        if (m_instSDK == null)
        {
            return;
        }
        m_instSDK.DoSDKLoginCallback(strParam);
    }

    /// <summary>
    /// Passes the request id, state, platform and result table on unchanged.
    /// </summary>
    public void DoGetUserInfoCallback(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (m_instSDK == null)
        {
            return;
        }
        m_instSDK.DoGetUserInfoCallback(reqID, state, type, result);
    }

    public void DoSDKSwitchAccountCallback(string strParam)
    {
        if (m_instSDK == null)
        {
            return;
        }
        m_instSDK.DoSDKSwitchAccountCallback(strParam);
    }

    public void DoSDKPayCallback(string strParam)
    {

        if (m_instSDK == null)
        {
            return;
        }
        m_instSDK.DoSDKPayCallback(strParam);
    }

    public void DoSDKQuitCallback(string strParam)
    {
        if (m_instSDK == null)
        {
            return;
        }
        m_instSDK.DoSDKQuitCallback(strParam);
    }

    public void DoSDKLogoutCallback(string strParam)
    {
        if (m_instSDK == null)
        {
            return;
        }
        m_instSDK.DoSDKLogoutCallback(strParam);
    }

    /// <summary>
    /// Handed to the current SDK; ignored when there is none.
    /// </summary>
    public void RemoveOrderID(string strID)
    {
        if (m_instSDK == null)
        {
            return;
        }
        m_instSDK.RemoveOrderID(strID);
    }

}
