/*
 * Copies pearl exchange data from network objects into two plain models, filling display text from
 * a CSV table looked up by good ID. ExchangeGood takes ID, price, remaining count and discount
 * from the network object, then UI type, name, description and icon from the CSV row;
 * ExchangeRecord takes status, paid price and time, plus the good's name.
 */
using sg.gf.mina.Entity;
public class ExchangeGood
{
    public byte m_bUIType;//界面类型
    public string m_strDesc = string.Empty;
    /// <summary>
    /// 商品名称
    /// </summary>
    public string m_strName = string.Empty;
    /// <summary>
    /// 商品图标
    /// </summary>
    public string m_strIcon = string.Empty;
    /// <summary>
    /// 商品ID
    /// </summary>
    public int m_iGoodID;
    /// <summary>
    /// 商品价格
    /// </summary>
    public int m_iPrice;
    /// <summary>
    /// 剩余数量
    /// </summary>
    public long m_iSurplus;
    public float m_fDiscount;//折扣

    public ExchangeGood()
    {
    }

    public void setValue(NetExchgInfoVO good)
    {
        m_iGoodID = good.eid;
        m_iPrice = good.price;
        m_iSurplus = good.restNum;
        m_fDiscount = good.discount;

        pearlExCsvData gooddata = Singleton<CSVLoadMgr>.Instance.m_pearlExchangeCSV.GetGoodInfo(m_iGoodID);
        // With no CSV row the method returns here, so UI type, name, description and icon keep
        // their earlier values (empty strings and zero on a new instance), while the network
        // fields above are already set.
        if (gooddata == null) return;
        m_bUIType = gooddata.bUIType;
        m_strName = gooddata.strName;
        m_strDesc = gooddata.strDesc;
        m_strIcon = gooddata.strIcon;
    }
}

public class ExchangeRecord
{
    /// <summary>
    /// 状态
    /// </summary>
    public byte m_bState;
    /// <summary>
    /// 兑换名称
    /// </summary>
    public string m_strName = string.Empty;
    /// <summary>
    /// 花费
    /// </summary>
    public int m_iCost;
    /// <summary>
    /// 兑换时间
    /// </summary>
    public string m_strTime = string.Empty;

    public ExchangeRecord()
    {
    }

    public void setValue(NetExchgDealVO record)
    {
        pearlExCsvData gooddata = Singleton<CSVLoadMgr>.Instance.m_pearlExchangeCSV.GetGoodInfo(record.eid);
        // A missing CSV row gives an empty name instead of an early return, so state, cost and
        // time are still copied.
        string name = gooddata != null ? gooddata.strName : string.Empty;

        m_bState = record.status;
        m_iCost = record.realPrice;
        m_strName = name;
        m_strTime = record.crtTime;
    }
}
