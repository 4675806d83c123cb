/*
 * Builds the individual shop tiles for coin, diamond and gift goods, each bound to a prefab
 * instance and filled from ShopDataMgr. A caller runs SetGoodUI once per tile; it finds the child
 * widgets, styles them, wires the click and then calls UpdateUI. UpdateUI can be called again to
 * refill the same widgets for another index. Each tile keeps its tab tag, data index, good ID and
 * parent panel. A click looks the good up again by index and passes the good ID and its current
 * final price to the parent's SendShopTestMaxBuy.
 */
using UnityEngine;
using LitJson;
/// <summary>
/// 商城单个商店
/// </summary>
public class ShopGoodInfoUIBase : UIBase
{
    /// <summary>
    /// Set by UpdateUI; the click handlers forward purchases to this panel.
    /// </summary>
    protected Panel_Shop m_parent;
    public UISprite m_spItemIcon;
    public UISprite m_spGoodIcon;
    public UILabel m_lbName;
    public UILabel m_lbNum;
    public UILabel m_lbPrice;

    /// <summary>
    /// m_iGoodIdx selects the record in ShopDataMgr, while m_iGoodID is what gets sent on purchase;
    /// the two are stored separately and need not be equal.
    /// </summary>
    public int m_iTabTag;
    public int m_iGoodID;
    public int m_iGoodIdx;
    /// <summary>
    /// Empty in the base class; each subclass binds its widgets here and ends by calling UpdateUI,
    /// so the widgets exist before they are filled.
    /// </summary>
    public virtual void SetGoodUI(int iTabTag, int iIdx, int iGoodID, GameObject obj, Panel_Shop parent)
    {
    }

    /// <summary>
    /// Stores the identifiers and parent before subclasses read data, so even when a lookup returns
    /// null and the widgets keep their old content, a later click uses the new index and ID.
    /// </summary>
    public virtual void UpdateUI(int iTabTag, int iIdx, int iGoodID, GameObject obj, Panel_Shop parent)
    {
        m_iTabTag = iTabTag;
        m_iGoodID = iGoodID;
        m_iGoodIdx = iIdx;
        m_parent = parent;
    }
}
/// <summary>
/// Coin tile: the whole prefab object is the click target.
/// </summary>
public class CoinInfoUI : ShopGoodInfoUIBase
{
    public override void SetGoodUI(int iTabTag, int iIdx, int iGoodID, GameObject obj, Panel_Shop parent)
    {
        base.SetGoodUI(iTabTag, iIdx, iGoodID, obj, parent);
        // Paths are relative to obj; the count icon and count label both sit under Sprite_Num.
        m_spItemIcon = obj.transform.FindChild("Sprite_Num/Sprite").GetComponent<UISprite>();
        m_spGoodIcon = obj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
        m_lbName = obj.transform.FindChild("Label_Name").GetComponent<UILabel>();
        m_lbName.effectStyle = UILabel.Effect.Outline;
        m_lbName.effectColor = Defines.UIColor.colGoodNameOutline;
        m_lbName.color = Defines.UIColor.colGoodName;
        m_lbNum = obj.transform.FindChild("Sprite_Num/Label").GetComponent<UILabel>();
        m_lbPrice = obj.transform.FindChild("Sprite_Price/Label").GetComponent<UILabel>();

        UIEventListener.Get(obj).onClick = this.onGoodClick;
        UpdateUI(iTabTag, iIdx, iGoodID, obj, parent);
    }

    public override void UpdateUI(int iTabTag, int iIdx, int iGoodID, GameObject obj, Panel_Shop parent)
    {
        base.UpdateUI(iTabTag, iIdx, iGoodID, obj, parent);
        // Looks up by data index, not good ID; a null record leaves the previous sprites and texts
        // in place.
        CoinGoodInfo coinInfo = Singleton<ShopDataMgr>.Instance.GetCoinGood(iIdx);
        if (coinInfo == null)
            return;
        Singleton<AtlasMaster>.Instance.AssignSprite(m_spItemIcon, coinInfo.m_strItemIcon);
        Singleton<AtlasMaster>.Instance.AssignSprite(m_spGoodIcon, coinInfo.m_strGoodIcon);
        m_lbName.text = coinInfo.m_strName;

        // For example, a good number of 100 and a final price of 6 display as "x100" and "y6".
        m_lbNum.text = "x" + coinInfo.m_iGoodNum;
        m_lbPrice.text = "y" + coinInfo.m_iFinalPrice;

    }

    /// <summary>
    /// Reads the record again at click time, so the price sent is the current final price rather
    /// than the one shown at fill time.
    /// </summary>
    public void onGoodClick(GameObject obj)
    {
        CoinGoodInfo coinInfo = Singleton<ShopDataMgr>.Instance.GetCoinGood(m_iGoodIdx);
        m_parent.SendShopTestMaxBuy(m_iGoodID, coinInfo.m_iFinalPrice);
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);
    }
}

/// <summary>
/// Diamond tile: same layout and flow as CoinInfoUI, but it reads diamond records.
/// </summary>
public class DiamondInfoUI : ShopGoodInfoUIBase
{
    public override void SetGoodUI(int iTabTag, int iIdx, int iGoodID, GameObject obj, Panel_Shop parent)
    {
        base.SetGoodUI(iTabTag, iIdx, iGoodID, obj, parent);
        m_spItemIcon = obj.transform.FindChild("Sprite_Num/Sprite").GetComponent<UISprite>();
        m_spGoodIcon = obj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
        m_lbName = obj.transform.FindChild("Label_Name").GetComponent<UILabel>();
        m_lbName.effectStyle = UILabel.Effect.Outline;
        m_lbName.effectColor = Defines.UIColor.colGoodNameOutline;
        m_lbName.color = Defines.UIColor.colGoodName;
        m_lbNum = obj.transform.FindChild("Sprite_Num/Label").GetComponent<UILabel>();
        m_lbPrice = obj.transform.FindChild("Sprite_Price/Label").GetComponent<UILabel>();

        UIEventListener.Get(obj).onClick = this.onGoodClick;
        UpdateUI(iTabTag, iIdx, iGoodID, obj, parent);
    }

    public override void UpdateUI(int iTabTag, int iIdx, int iGoodID, GameObject obj, Panel_Shop parent)
    {
        base.UpdateUI(iTabTag, iIdx, iGoodID, obj, parent);
        DiamondGoodInfo diamondInfo = Singleton<ShopDataMgr>.Instance.GetDiamondGood(iIdx);
        if (diamondInfo == null)
            return;
        Singleton<AtlasMaster>.Instance.AssignSprite(m_spItemIcon, diamondInfo.m_strItemIcon);
        Singleton<AtlasMaster>.Instance.AssignSprite(m_spGoodIcon, diamondInfo.m_strGoodIcon);
        m_lbName.text = diamondInfo.m_strName;

        m_lbNum.text = "x" + diamondInfo.m_iGoodNum;
        m_lbPrice.text = "y" + diamondInfo.m_iFinalPrice;

    }

    public void onGoodClick(GameObject obj)
    {
        DiamondGoodInfo diamondInfo = Singleton<ShopDataMgr>.Instance.GetDiamondGood(m_iGoodIdx);
        m_parent.SendShopTestMaxBuy(m_iGoodID, diamondInfo.m_iFinalPrice);
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);
    }
}

/// <summary>
/// Gift tile: a name shown in two title labels with different outline colours, an icon, a price
/// button and up to five content slots.
/// </summary>
public class GiftInfoUI : ShopGoodInfoUIBase
{
    public UILabel m_lbTitle;
    public UILabel m_lbTitle1;
    /// <summary>
    /// Parallel slot arrays: index i holds child Sprite_Item(i+1), its name label and its number
    /// label.
    /// </summary>
    GameObject[] m_objItem = new GameObject[5];
    UILabel[] m_lbItemName = new UILabel[5];
    UILabel[] m_lbItemNum = new UILabel[5];

    public override void SetGoodUI(int iTabTag, int iIdx, int iGoodID, GameObject obj, Panel_Shop parent)
    {
        base.SetGoodUI(iTabTag, iIdx, iGoodID, obj, parent);

        m_lbTitle = obj.transform.FindChild("Sprite_Title/Label").GetComponent<UILabel>();
        m_lbTitle1 = obj.transform.FindChild("Sprite_Title/Label1").GetComponent<UILabel>();
        m_lbTitle.effectStyle = UILabel.Effect.Outline;
        m_lbTitle.effectColor = Defines.UIColor.colShopGiftNameOutline;
        m_lbTitle.color = Defines.UIColor.colGoodName;
        m_lbTitle1.effectStyle = UILabel.Effect.Outline;
        m_lbTitle1.effectColor = Defines.UIColor.colShopGiftName;
        m_lbTitle1.color = Defines.UIColor.colGoodName;

        m_spGoodIcon = obj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
        GameObject objPrice = obj.transform.FindChild("Sprite_Price").gameObject;
        m_lbPrice = obj.transform.FindChild("Sprite_Price/Label").GetComponent<UILabel>();

        // Counts 1 to 5 to match the child names, storing each slot at index i - 1.
        for(int i = 1; i <= 5; i++)
        {
            string strNum = "Sprite_Item" + i;
            m_objItem[i - 1] = obj.transform.FindChild(strNum).gameObject;
            m_lbItemName[i - 1] = obj.transform.FindChild(strNum+"/Label_Name").GetComponent<UILabel>();
            m_lbItemName[i - 1].effectStyle = UILabel.Effect.Outline;
            m_lbItemName[i - 1].effectColor = Defines.UIColor.colShopItemNameOutline;
            m_lbItemName[i - 1].color = Defines.UIColor.colShopItemName;

            m_lbItemNum[i - 1] = obj.transform.FindChild(strNum + "/Label_Num").GetComponent<UILabel>();
            m_lbItemNum[i - 1].effectStyle = UILabel.Effect.Outline;
            m_lbItemNum[i - 1].effectColor = Defines.UIColor.colGoodNameOutline;
            m_lbItemNum[i - 1].color = Defines.UIColor.colGoodName;
        }
        

        // Only the price sprite takes clicks here, unlike coin and diamond tiles, where the whole
        // object does.
        UIEventListener.Get(objPrice).onClick = this.onPriceBtClick;
        UpdateUI(iTabTag, iIdx, iGoodID, obj, parent);
    }

    public override void UpdateUI(int iTabTag, int iIdx, int iGoodID, GameObject obj, Panel_Shop parent)
    {
        base.UpdateUI(iTabTag, iIdx, iGoodID, obj, parent);
        GiftGoodInfo giftInfo = Singleton<ShopDataMgr>.Instance.GetGiftGood(iIdx);
        if (giftInfo == null)
            return;
        m_lbTitle.text = giftInfo.m_strName;
        m_lbTitle1.text = giftInfo.m_strName;
        Singleton<AtlasMaster>.Instance.AssignSprite(m_spGoodIcon, giftInfo.m_strGiftIcon);
        m_lbPrice.text = "y" + giftInfo.m_iFinalPrice;

        // A slot with an empty name or a count of 0 or less is hidden; otherwise it shows the name
        // and "x" plus the count. For example, entries (name, 3) and ("", 5) show the first slot
        // as "x3" and hide the second. Reading index 4 requires both of giftInfo's item arrays to
        // hold at least five entries.
        for (int idx1 = 4; idx1 >= 0; idx1--)
        {
            if (string.IsNullOrEmpty(giftInfo.m_strItemName[idx1]) || giftInfo.m_iItemNum[idx1] <= 0)
            {
                m_objItem[idx1].SetActive(false);
                continue;
            }
            m_objItem[idx1].SetActive(true);
            m_lbItemName[idx1].text = giftInfo.m_strItemName[idx1];
            m_lbItemNum[idx1].text = "x" + giftInfo.m_iItemNum[idx1];
        }
    }

    /// <summary>
    /// Like the coin handler, reads the record again by index and sends the good ID with its
    /// current final price.
    /// </summary>
    public void onPriceBtClick(GameObject obj)
    {
        GiftGoodInfo giftInfo = Singleton<ShopDataMgr>.Instance.GetGiftGood(m_iGoodIdx);
        m_parent.SendShopTestMaxBuy(m_iGoodID, giftInfo.m_iFinalPrice);
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);
    }
}
