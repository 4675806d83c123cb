/*
 * Holds the default, empty bodies for the SDK request and callback hooks, plus an order table
 * shared by subclasses. A subclass overrides only the hooks its channel uses, and a call to any
 * other hook is silently ignored. Orders map a generated ID to the request string until they are
 * removed.
 */
using System;
using System.Collections.Generic;
using cn.sharesdk.unity3d;
using System.Collections;

public class SDKBase
{
    /// <summary>
    /// Zeroed when AddOrderID finds the table empty, when RemoveOrderID empties it, and on Reset;
    /// nothing in this class advances it.
    /// </summary>
    public float                        m_fTimeInterval;
    private Defines.PayChannelE         m_emPayChannel;

    /// <summary>
    /// Generated order ID mapped to the request string given to AddOrderID.
    /// </summary>
    public Dictionary<string, string> m_dicOrderID = new Dictionary<string, string>();

    public SDKBase()
    {
    }

    /// <summary>
    /// Gets an ID from Global.GetRandomIDByTime and retries once on a clash. If it still clashes,
    /// the method recurses until a free ID is found. The interval is zeroed before the first order
    /// goes into an empty table, and the stored ID is returned.
    /// </summary>
    public virtual string AddOrderID(string strParam)
    {
        string randomOrdID = Global.Instance.GetRandomIDByTime();
        if (m_dicOrderID.ContainsKey(randomOrdID))
        {
            randomOrdID = Global.Instance.GetRandomIDByTime();
        }
        if (m_dicOrderID.Count <= 0)
        {
            m_fTimeInterval = 0.0f;
        }
        if (!m_dicOrderID.ContainsKey(randomOrdID))
        {
            m_dicOrderID.Add(randomOrdID, strParam);
        }
        else
        {
            randomOrdID = AddOrderID(strParam);
        }
        return randomOrdID;
    }

    /// <summary>
    /// Removing an ID that is not present leaves the table as it is, but the interval is still
    /// zeroed if the table is empty.
    /// </summary>
    public void RemoveOrderID(string strID)
    {
        m_dicOrderID.Remove(strID);
        if (m_dicOrderID.Count <= 0)
        {
            m_fTimeInterval = 0.0f;
        }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made through it are seen by AddOrderID
    /// and RemoveOrderID.
    /// </summary>
    public Dictionary<string, string> OrderList
    {
        get
        {
            return m_dicOrderID;
        }
    }

    public virtual string GetPayChannelInfo()
    {
        return string.Empty;
    }

    public Defines.PayChannelE PayChannel
    {
        get { return m_emPayChannel; }
        set { m_emPayChannel = value; }
    }

    /// <summary>
    /// Restores the unknown pay channel, drops all pending orders and zeroes the interval;
    /// subclasses call this before their own reset.
    /// </summary>
    public virtual void Reset()
    {
        m_emPayChannel = Defines.PayChannelE.Pay_Channel_Unknown;
        m_dicOrderID.Clear();
        m_fTimeInterval = 0.0f;
    }

    public virtual void Update()
    {
      
    }

    // Tencent
    public virtual void DoLogin(string strParam)
    {
    }

    // 360
    public virtual void DoSwitchAccount(string strParam)
    {
    }

    public virtual void DoPay(string strParam)
    {
    }

    public virtual void DoQuit(string strParam)
    {
    }

    public virtual void DoLogout(string strParam)
    {
    }

    // Share
    public virtual void DoShare(string strParam)
    {
    }

    public virtual void DoUploadUserInfo(string strParam)
    {

    }

    // Android 回调
    public virtual void DoSDKLoginCallback(string strParam)
    {
    }

    // Tencent
    public virtual void DoGetUserInfoCallback(                             
	int reqID,
	ResponseState state, 
	PlatformType type,
	Hashtable result)
    {
    }

    // Android 回调
    public virtual void DoSDKSwitchAccountCallback(string strParam)
    {
    }

    public virtual void DoSDKPayCallback(string strParam)
    {
    }

    public virtual void DoSDKQuitCallback(string strParam)
    {
    }

    public virtual void DoSDKLogoutCallback(string strParam)
    {
    }
}
