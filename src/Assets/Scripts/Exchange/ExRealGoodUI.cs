/*
 * Real-goods entry: it looks up data by list index in ExchangeDataMgr, stores its id on the parent
 * before the click branch, and sends the exchange with two empty text fields.
 */
using UnityEngine;

public class ExRealGoodUI : ExChangeGoodInfoBase
{
    public override ExchangeGood GetGoodInfo()
    {
        ExchangeGood info = Singleton<ExchangeDataMgr>.Instance.GetRealGoodInfo(m_iIdx);
        
        return info;
    }

    public override void clickPreDataHandle()
    {
        base.clickPreDataHandle();
        m_parent.ExchangeRealID = GoodID;
    }

    public override void clickLaterDataHandle()
    {
        base.clickLaterDataHandle();
        m_parent.SendExchangeRealMsg(m_iGoodID, string.Empty, string.Empty);
    }
}
