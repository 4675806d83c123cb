/*
 * Stores bank state (coin balance, charm value, remaining charm exchanges and password) behind the
 * Singleton base. Assigning BankNum refreshes the fortune center coin view, while charm changes go
 * through UpdateCharmData, which sets both charm fields and then refreshes the charm view once.
 */
using UnityEngine;

/// <summary>
/// 银行数据
/// </summary>
public class BankDataMgr : Singleton<BankDataMgr>
{
    private long m_lBankNum = 0;                //银行金币
    private long m_lCharmNum = 0;               //银行魅力值
    private int m_iCharmTimes = 0;              //剩余兑换次数
    private string m_strPassword = string.Empty;    // 初始化密码

    public BankDataMgr()
    {
    }

    /// <summary>
    /// 清除全部数据
    /// </summary>
    public void Reset()
    {
        // Writes fields directly, skipping the BankNum setter, so clearing triggers no UI refresh.
        m_lBankNum = 0;
        m_lCharmNum = 0;
        m_iCharmTimes = 0;
        m_strPassword = string.Empty;
    }

    /// <summary>
    /// 设置获得银行金币数
    /// </summary>
    public long BankNum
    {
        get
        {
            return m_lBankNum;
        }
        set
        {
            m_lBankNum = value;
            // Every assignment refreshes, even an unchanged value, so FortuneCenterUI.Instance
            // must be available.
            FortuneCenterUI.Instance.UpdateUI(emBankDataType.em_Bank_Coin);
        }
    }

    /// <summary>
    /// 设置获得银行魅力值
    /// </summary>
    public long CharmNum
    {
        get
        {
            return m_lCharmNum;
        }
        set
        {
            // No refresh here; the charm view only updates through UpdateCharmData.
            m_lCharmNum = value;
        }
    }

    /// <summary>
    /// 设置获得银行魅力值剩余能兑换次数
    /// </summary>
    public int CharmTimes
    {
        get
        {
            return m_iCharmTimes;
        }
        set
        {
            m_iCharmTimes = value;
        }
    }

    /// <summary>
    /// 银行密码
    /// </summary>
    public string PassWord
    {
        get
        {
            return m_strPassword;
        }
        set
        {
            m_strPassword = value;
        }
    }

    /// <summary>
    /// 设置获得银行金币、魅力值的剩余次数
    /// </summary>
    /// <param name="num">魅力值</param>
    /// <param name="iTimes">剩余次数</param>
    public void UpdateCharmData(long num, int iTimes)
    {
        CharmNum = num;
        CharmTimes = iTimes;
        // Refreshes after both fields are set, so the view reads matching charm and count values.
        FortuneCenterUI.Instance.UpdateUI(emBankDataType.em_Bank_Charm);
    }
}
