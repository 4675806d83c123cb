/*
 * Keeps the client-side copy of the exchange-center goods (real and virtual) and the player's
 * exchange records, sends the related queries through NetMgr, and merges server replies into its
 * lists. The OnSyn handlers merge or append data and arm a short timer. Update then tells
 * ExchangeCenterUI to redraw once replies stop arriving, so a burst of packets causes a single
 * refresh. OnExchangeGoodSuccess handles the result of an exchange request: it patches the
 * remaining count of the affected good and shows a tip chosen by the result code. Reset empties
 * all three lists and clears the pearl-initialised flag.
 */
using UnityEngine;
using System.Collections.Generic;
using MileZa.Net;
using sg.gf.mina.Entity;

public class ExchangeDataMgr : Singleton<ExchangeDataMgr>
{
    /// <summary>
    /// Goods are matched by m_iGoodID and keep the order in which they first arrived; records are
    /// never matched.
    /// </summary>
    List<ExchangeGood> m_lsRealGoods;
    List<ExchangeGood> m_lsVirtualGoods;
    List<ExchangeRecord> m_lsRecords;
    /// <summary>
    /// Seconds since the last sync packet while m_bMsging is set; every OnSyn handler resets it to
    /// 0.
    /// </summary>
    float m_fMsgTime;
    /// <summary>
    /// Set by each OnSyn handler and cleared by Update after it sends the refresh.
    /// </summary>
    bool m_bMsging;
    /// <summary>
    /// Exposed read-only through MsgIntervalTime; nothing in this class changes it.
    /// </summary>
    float m_fIntervalTime = 30.0f;
    bool m_bPearlInit;

    public ExchangeDataMgr()
    {
        m_lsRealGoods = new List<ExchangeGood>();
        m_lsVirtualGoods = new List<ExchangeGood>();
        m_lsRecords = new List<ExchangeRecord>();
    }

    public bool PearlNumInit
    {
        get { return m_bPearlInit; }
        set { m_bPearlInit = value; }
    }

    public long CurPearlNum
    {
        // Not stored here: read live from the user object in gameInfo on each access.
        get { return gameInfo.getInstance().UserSelf.PearlNum; }
    }

    public float MsgIntervalTime
    {
        get { return m_fIntervalTime; }
    }

    //主要用于兑换数量的变化刷新
    public void Update()
    {
        // Debounce: each sync restarts the count, so the UI refresh fires on the first Update
        // after more than 0.05 s without a new packet. Example: packets at 0.00 s and 0.03 s give
        // one refresh shortly after 0.08 s, not two.
        if (m_bMsging)
        {
            m_fMsgTime += Time.deltaTime;
            if (m_fMsgTime > 0.05f)
            {
                m_fMsgTime = 0;
                m_bMsging = false;
                ExchangeCenterUI.Instance.OnExchangeDataUpdate();
            }
        }
    }


    public void Reset()
    {
        m_lsRealGoods.Clear();
        m_lsVirtualGoods.Clear();
        m_lsRecords.Clear();

        PearlNumInit = false;
    }

    public int RealGoodCount
    {
        get { return m_lsRealGoods.Count; }
    }

    public int VirtualGoodCount
    {
        get { return m_lsVirtualGoods.Count; }
    }

    public int RecordCount
    {
        get { return m_lsRecords.Count; }
    }

    public ExchangeGood GetRealGoodInfo(int iIdx)
    {
        // An index at or beyond the count returns null.
        if (iIdx >= m_lsRealGoods.Count) return null;
        return m_lsRealGoods[iIdx];
    }

    public ExchangeGood GetVirtualGoodInfo(int iIdx)
    {
        if (iIdx >= m_lsVirtualGoods.Count) return null;
        return m_lsVirtualGoods[iIdx];
    }

    public ExchangeRecord GetRecordInfo(int iIdx)
    {
        if (iIdx >= m_lsRecords.Count) return null;
        return m_lsRecords[iIdx];
    }

    /// <summary>
    /// Linear search by good ID that returns the list index, or -1 when the ID is absent; the sync
    /// handlers use it to choose between updating in place and appending.
    /// </summary>
    int isHaveRealGood(int iGoodID)
    {
        for (int i = 0, max = m_lsRealGoods.Count; i < max; i++)
        {
            if (m_lsRealGoods[i].m_iGoodID == iGoodID)
            {
                return i;
            }
        }

        return -1;
    }

    int isHaveVirtualGood(int iGoodID)
    {
        for (int i = 0, max = m_lsVirtualGoods.Count; i < max; i++)
        {
            if (m_lsVirtualGoods[i].m_iGoodID == iGoodID)
            {
                return i;
            }
        }

        return -1;
    }

    public void SendQueryPearlNum()
    {
        NetMgr.GetSingletonPtr().sendQueryDataNum(Defines.PropType.pearl);
    }

    public void SendQueryRealData()
    {
        NetMgr.GetSingletonPtr().SendQueryExchangCenterData(emExchangeType.em_TYPE_REAL);
    }

    public void SendQueryVirtualData()
    {
        NetMgr.GetSingletonPtr().SendQueryExchangCenterData(emExchangeType.em_TYPE_VIRTUAL);
    }

    public void SendQueryRecords()
    {
        // Records are only ever appended by OnSynRecordData, so clearing here limits the list to
        // the reply to this query.
        m_lsRecords.Clear();
        NetMgr.GetSingletonPtr().SendQueryExchangCenterData(emExchangeType.em_TYPE_RECORD);
    }

    public void SendExchangeGood(int iGoodID, emExchangeType emType, string strParam1 = "", string strParam2 = "")
    {
        NetMgr.GetSingletonPtr().SendExchangGood(emType, iGoodID, strParam1, strParam2);
    }

    public void onSynPearlNumChange()
    {
        // Forwards the pearl change only while the exchange UI is shown; otherwise nothing
        // happens.
        if (ExchangeCenterUI.Instance.gameObject.activeSelf)
        {
            ExchangeCenterUI.Instance.OnSynPearlNum();
        }
    }
    /*
     同步实物数据
    */
    public void OnSynRealData(NetExchgInfoVO[] info)
    {
        m_fMsgTime = 0;
        m_bMsging = true;

        // Goods already known by eid are updated in place and new ones are appended; goods missing
        // from this packet stay in the list unchanged.
        for (int i = 0; i < info.Length; i++)
        {
            int iIdx = isHaveRealGood(info[i].eid);
            if (iIdx == -1)
            {
                ExchangeGood kGood = new ExchangeGood();
                kGood.setValue(info[i]);

                m_lsRealGoods.Add(kGood);
            }
            else
            {
                m_lsRealGoods[iIdx].setValue(info[i]);
            }
        }
    }

    /*
     同步虚拟数据
    */
    public void OnSynVirtualData(NetExchgInfoVO[] info)
    {
        m_fMsgTime = 0;
        m_bMsging = true;

        for (int i = 0; i < info.Length; i++)
        {
            int iIdx = isHaveVirtualGood(info[i].eid);
            if (iIdx == -1)
            {
                ExchangeGood kGood = new ExchangeGood();
                kGood.setValue(info[i]);

                m_lsVirtualGoods.Add(kGood);
            }
            else
            {
                m_lsVirtualGoods[iIdx].setValue(info[i]);
            }
        }
    }

    /*
     同步记录数据
    */
    public void OnSynRecordData(NetExchgDealVO[] info)
    {
        m_fMsgTime = 0;
        m_bMsging = true;

        // No duplicate check: every received record is appended.
        for (int i = 0; i < info.Length; i++)
        {
            ExchangeRecord kRecord = new ExchangeRecord();
            kRecord.setValue(info[i]);
            
            m_lsRecords.Add(kRecord);
        }
    }

    public void OnExchangeGoodSuccess(SynPearlExchangeCallback info)
    {
        // When gameInfo has no MiddleScene, the result is ignored and the exchange loading
        // indicator is left as it is.
        if (gameInfo.getInstance().MiddleScene != null)
        {
            LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Exchange);
            // bType codes: 0 empty address, 1 success, 2 no exchanges left, 3 out of stock, 4
            // insufficient balance, 5 failure. Any other value only closes the loading indicator.
            switch (info.bType)
            {
                case 0://地址为空
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4829), true);
                    break;
                case 1://成功兑换
                    {
                        int iIdx = -1;
                        // The good ID is looked up in the real list first, then in the virtual
                        // one; if it is in neither, only the record-time reset, the refresh and
                        // the tip happen.
                        iIdx = isHaveRealGood(info.iGoodID);
                        if (iIdx != -1)
                        {
                            m_lsRealGoods[iIdx].m_iSurplus = info.iSurplus;
                        }
                        else if (iIdx == -1)
                        {
                            iIdx = isHaveVirtualGood(info.iGoodID);
                            if (iIdx != -1)
                            {
                                m_lsVirtualGoods[iIdx].m_iSurplus = info.iSurplus;
                            }
                        }
                        // Unlike the sync packets, this refresh is immediate rather than going
                        // through the Update timer.
                        ExchangeCenterUI.Instance.ResetRecordTime();
                        ExchangeCenterUI.Instance.OnExchangeDataUpdate();
                        TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4830), true);
                        break;
                    }
                case 2://兑换次数已经用完
                    {
                        int iIdx = -1;
                        iIdx = isHaveRealGood(info.iGoodID);
                        if (iIdx != -1)
                        {
                            // The remaining count is forced to 0 so the redrawn UI reflects that
                            // none are left.
                            m_lsRealGoods[iIdx].m_iSurplus = 0;
                        }
                        else if (iIdx == -1)
                        {
                            iIdx = isHaveVirtualGood(info.iGoodID);
                            if (iIdx != -1)
                            {
                                m_lsVirtualGoods[iIdx].m_iSurplus = 0;
                            }
                        }
                        ExchangeCenterUI.Instance.OnExchangeDataUpdate();
                        TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4831), true);
                        break;
                    }
                case 3://库存不足
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4832), true);
                    break;
                case 4://账户金额不足
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4833), true);
                    break;
                case 5://失败
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4834), true);
                    break;
            }
        }
    }
}
