/*
 * One shop entry's data: price type, list and final price, discount, good count, name, icon names,
 * an external id and a shop tab that starts as em_Shop_Max until set.
 */
using UnityEngine;

public class CoinGoodInfo
{
    public byte m_btPriceType;
    public int m_iTagID;
    public int m_iGoodID;
    public int m_iGoodNum;
    public int m_iPrice;
    public int m_iFinalPrice;
    public float m_fDiscount;
    public string m_strName = string.Empty;
    public string m_strItemIcon = string.Empty;
    public string m_strGoodIcon = string.Empty;
    public string m_strExtID = string.Empty;
    public emShopTab m_emLayout = emShopTab.em_Shop_Max;
}
