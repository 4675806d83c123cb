/*
 * One gift entry's data: pricing, name, icon and five slots each for item names and counts, with
 * the shop tab starting as em_Shop_Max until set.
 */
using UnityEngine;

public class GiftGoodInfo
{
    public byte m_btPriceType;
    public int m_iTagID;
    public int m_iGoodID;
    public int m_iPrice;
    public int m_iFinalPrice;
    public float m_fDiscount;
    public string m_strName = string.Empty;
    public string m_strGiftIcon = string.Empty;
    public string m_strExtID = string.Empty;

    public string[] m_strItemName = new string[5];
    public int[] m_iItemNum = new int[5];
    public emShopTab m_emLayout = emShopTab.em_Shop_Max;
}
