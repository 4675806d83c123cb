/*
 * Virtual-goods entry: it looks up data by list index in ExchangeDataMgr, stores its id on the
 * parent before the click branch, and sends the exchange using only the id.
 */
using UnityEngine;

public class ExVirtualGoodUI : ExChangeGoodInfoBase
{
    public override ExchangeGood GetGoodInfo()
    {
        ExchangeGood info = Singleton<ExchangeDataMgr>.Instance.GetVirtualGoodInfo(m_iIdx);

        return info;
    }

    public override void clickPreDataHandle()
    {
        base.clickPreDataHandle();
        m_parent.ExchangeVirtualID = GoodID;
    }

    public override void clickLaterDataHandle()
    {
        base.clickLaterDataHandle();
        m_parent.SendExchangeVirtualMsg(m_iGoodID);
    }
}
