/*
 * Runs a three-tab NGUI shop window for coin, diamond and gift goods. Show opens the window,
 * requests the layout from ShopDataMgr and selects a tab. That tab's toggle handler then asks
 * ShopDataMgr for the tab's goods by tag ID. UpdateUI switches to the tab's scroll view and lays
 * out its goods in pages, reusing page objects parked under an obj_Create holder before cloning
 * new ones from a template. Purchases go to the Android activity through the Java bridge, string
 * callbacks bring back order parameters and results, and bPaying keeps the loading overlay up
 * through focus changes while a payment runs.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using LitJson;

public class Panel_Shop : UIBase
{
    /// <summary>
    /// Tab toggles; each one's onChange handler requests the goods for its tab only when that
    /// toggle turns on.
    /// </summary>
    private UIToggle m_tgCoin = null;
    private UIToggle m_tgDiamond = null;
    private UIToggle m_tgGift = null;

    /// <summary>
    /// For each tab, the root is what the tab switch shows or hides, and Panel is the scrolling
    /// UIPanel holding the live pages. Template is the page cloned when no spare exists, and
    /// obj_Create parks deactivated pages for reuse.
    /// </summary>
    private GameObject m_objCoin = null;
    private GameObject m_objCoinPanel = null;
    private GameObject m_objCoinTemplate = null;
    private GameObject m_objCoinCreate = null;
    /// <summary>
    /// Page n of a tab sits at StartX + OffsetX * (n - 1), so with these values page 3 lands at x =
    /// 1560.
    /// </summary>
    private float m_fCoinStartX = 0f;
    private float m_fCoinOffsetX = 780f;

    private GameObject m_objDiamond = null;
    private GameObject m_objDiamondPanel = null;
    private GameObject m_objDiamondTemplate = null;
    private GameObject m_objDiamondCreate = null;
    private float m_fDiamondStartX = 0f;
    private float m_fDiamondOffsetX = 780f;

    private GameObject m_objGift = null;
    private GameObject m_objGiftPanel = null;
    private GameObject m_objGiftTemplate = null;
    private GameObject m_objGiftCreate = null;
    private float m_fGiftStartX = 0f;
    private float m_fGiftOffsetX = 780f;

    /// <summary>
    /// Cache behind Instance, filled on first access from UIMgr. It stays null while UIMgr returns
    /// nothing or a component of another type, because of the as cast.
    /// </summary>
    public static Panel_Shop m_Instance = null;
    public static Panel_Shop Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = UIMgr.Instance.GetPanelComponent("Panel_Shop") as Panel_Shop;
            }
            return m_Instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();

        // Each tab's scroll Panel gets a depth one above the shop panel, so its goods draw over
        // the shop's own widgets.
        this.transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Shop;
        this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Coin/Panel").GetComponent<UIPanel>().depth = (Defines.Def_Panel_Depth.Shop + 1);
        this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Diamond/Panel").GetComponent<UIPanel>().depth = (Defines.Def_Panel_Depth.Shop + 1);
        this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Gift/Panel").GetComponent<UIPanel>().depth = (Defines.Def_Panel_Depth.Shop + 1);

        GameObject obj = null;

        obj = this.transform.FindChild("Sprite_CloseBt").gameObject;
        UIEventListener.Get(obj).onClick = onCloseBtClick;

        // A click on Sprite_Collider closes the shop exactly like the close button.
        obj = this.transform.FindChild("Sprite_Collider").gameObject;
        UIEventListener.Get(obj).onClick = onCloseBtClick;

        // The onChange handlers registered here are what turn a tab selection into a goods query.
        m_tgCoin = this.transform.FindChild("Obj_Tabs/Toggle_Coin").GetComponent<UIToggle>();
        m_tgCoin.customSet = true;
        EventDelegate.Add(m_tgCoin.onChange, onCoinTabChange);

        m_tgDiamond = this.transform.FindChild("Obj_Tabs/Toggle_Diamond").GetComponent<UIToggle>();
        m_tgDiamond.customSet = true;
        EventDelegate.Add(m_tgDiamond.onChange, onDiamondTabChange);

        m_tgGift = this.transform.FindChild("Obj_Tabs/Toggle_Gift").GetComponent<UIToggle>();
        m_tgGift.customSet = true;
        EventDelegate.Add(m_tgGift.onChange, onGiftTabChange);

        // These lookups depend on the prefab's child paths; a renamed child makes FindChild return
        // null, and the .gameObject access then throws during init.
        m_objCoin = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Coin").gameObject;
        m_objCoinPanel = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Coin/Panel").gameObject;
        m_objCoinTemplate = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Coin/Template").gameObject;
        m_objCoinCreate = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Coin/obj_Create").gameObject;

        m_objDiamond = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Diamond").gameObject;
        m_objDiamondPanel = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Diamond/Panel").gameObject;
        m_objDiamondTemplate = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Diamond/Template").gameObject;
        m_objDiamondCreate = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Diamond/obj_Create").gameObject;

        m_objGift = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Gift").gameObject;
        m_objGiftPanel = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Gift/Panel").gameObject;
        m_objGiftTemplate = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Gift/Template").gameObject;
        m_objGiftCreate = this.transform.FindChild("Sprite_CenterBg/Obj_ScrollView/Obj_Gift/obj_Create").gameObject;
    }

    /// <summary>
    /// Force-closes a loading overlay that is still up, except while bPaying is set.
    /// acceptOrderParams sets that flag before handing the order to the Android activity.
    /// </summary>
    void OnApplicationFocus()
    {
        if (LoadingUI.Instance.IsLoading && !bPaying)
        {
            LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
        }
    }

    /// <summary>
    /// Drops any loading overlay, shows the window, requests the layout for the tab's enum number,
    /// then selects that tab. The selection goes through the toggle's onChange handler from V_Init,
    /// which sends the goods query. Any value other than diamond or gift falls back to the coin
    /// tab.
    /// </summary>
    public void Show(emShopTab emType = emShopTab.em_Shop_Coin)
    {
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
        SetVisible(true);
        SendQueryShopLayout((int)emType);
        switch (emType)
        {
            case emShopTab.em_Shop_Coin:
            default:
                m_tgCoin.value = true;
                break;
            case emShopTab.em_Shop_Diamond:
                m_tgDiamond.value = true;
                break;
            case emShopTab.em_Shop_Gift:
                m_tgGift.value = true;
                break;
        }
    }

    /// <summary>
    /// Re-selecting the coin tab before hiding leaves the window on coin. If this flips the toggle,
    /// onCoinTabChange also plays the button sound and sends a coin goods query.
    /// </summary>
    public void Hide()
    {
        m_tgCoin.value = true;
        SetVisible(false);
    }

    public void Reset()
    {
        m_tgCoin.value = true;
    }

    /// <summary>
    /// Rewinds the scroll view, its local position and its clip offset to zero so the list opens at
    /// page 1, then makes the coin tab the only visible one.
    /// </summary>
    void showCoinPanel()
    {
        m_objCoinPanel.GetComponent<UIScrollView>().ResetPosition();
        m_objCoinPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_objCoinPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);

        m_objCoin.SetActive(true);
        hideDiamondPanel();
        hideGiftPanel();
    }

    void hideCoinPanel()
    {
        m_objCoin.SetActive(false);
    }

    /// <summary>
    /// Same reset-and-show steps as showCoinPanel, applied to the diamond tab.
    /// </summary>
    void showDiamondPanel()
    {
        m_objDiamondPanel.GetComponent<UIScrollView>().ResetPosition();
        m_objDiamondPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_objDiamondPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);

        m_objDiamond.SetActive(true);
        hideCoinPanel();
        hideGiftPanel();
    }

    void hideDiamondPanel()
    {
        m_objDiamond.SetActive(false);
    }

    /// <summary>
    /// Same reset-and-show steps as showCoinPanel, applied to the gift tab.
    /// </summary>
    void showGiftPanel()
    {
        m_objGiftPanel.GetComponent<UIScrollView>().ResetPosition();
        m_objGiftPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_objGiftPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);

        m_objGift.SetActive(true);
        hideCoinPanel();
        hideDiamondPanel();
    }

    void hideGiftPanel()
    {
        m_objGift.SetActive(false);
    }

    public void onCloseBtClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        Hide();
    }

    /// <summary>
    /// The sound plays on every change, including this tab being switched off, but only a tab that
    /// turned on sends a query. Indexes 0, 1 and 2 of m_iTagsID map to coin, diamond and gift.
    /// </summary>
    public void onCoinTabChange()
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        if (m_tgCoin.value == false)
            return;
        sendQueryGoodData(Singleton<ShopDataMgr>.Instance.m_iTagsID[0]);
    }

    public void onDiamondTabChange()
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        if (m_tgDiamond.value == false)
            return;
        sendQueryGoodData(Singleton<ShopDataMgr>.Instance.m_iTagsID[1]);
    }

    public void onGiftTabChange()
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        if (m_tgGift.value == false)
            return;
        sendQueryGoodData(Singleton<ShopDataMgr>.Instance.m_iTagsID[2]);
    }

    /// <summary>
    /// Rejects values outside the enum's valid range. It then gathers the tab's objects, goods
    /// count, slots per page (6 for coin and diamond, 2 for gift) and page placement for
    /// updatePanelData.
    /// </summary>
    void setPanelData(emShopTab emType)
    {
        if (emType <= emShopTab.em_Shop_Invalid || emType >= emShopTab.em_Shop_Max)
            return;

        GameObject objPanel = null;
        GameObject objCreate = null;
        GameObject objTemplate = null;

        int iCount = 0;

        float fPageGoodNum = 0f;
        float fStartX = 0f;
        float fOffsetX = 0f;
        switch (emType)
        {
            case emShopTab.em_Shop_Coin:
                objPanel = m_objCoinPanel;
                objCreate = m_objCoinCreate;
                objTemplate = m_objCoinTemplate;
                iCount = Singleton<ShopDataMgr>.Instance.CoinList.Count;
                fPageGoodNum = 6;
                fStartX = m_fCoinStartX;
                fOffsetX = m_fCoinOffsetX;
                break;
            case emShopTab.em_Shop_Diamond:
                objPanel = m_objDiamondPanel;
                objCreate = m_objDiamondCreate;
                objTemplate = m_objDiamondTemplate;
                fPageGoodNum = 6;
                fStartX = m_fDiamondStartX;
                fOffsetX = m_fDiamondOffsetX;
                iCount = Singleton<ShopDataMgr>.Instance.DiamondList.Count;
                break;
            case emShopTab.em_Shop_Gift:
                objPanel = m_objGiftPanel;
                objCreate = m_objGiftCreate;
                objTemplate = m_objGiftTemplate;
                iCount = Singleton<ShopDataMgr>.Instance.GiftList.Count;
                fPageGoodNum = 2f;
                fStartX = m_fGiftStartX;
                fOffsetX = m_fGiftOffsetX;
                break;
            default:
                break;
        }
        updatePanelData(emType, objPanel, objCreate, objTemplate, iCount, fPageGoodNum, fStartX, fOffsetX);
    }

    /// <summary>
    /// Lays out iCount goods in pages of fPageGoodNum slots, with pages as children named
    /// Template1..TemplateN. Page i comes from Panel if Panel has at least i children, from the
    /// obj_Create pool if Panel plus pool reach i, and otherwise is cloned from objTemplate. This
    /// relies on both holders keeping the numbered names contiguous.
    /// </summary>
    void updatePanelData(emShopTab emType, GameObject objPanel, GameObject objCreate, GameObject objTemplate, int iCount, float fPageGoodNum, float fStartX, float fOffsetX)
    {
        // With no goods an active Panel is hidden, and its pages stay in place for reuse when
        // goods return. If Panel is already hidden, the code goes on with zero pages and parks
        // every page in obj_Create.
        if (iCount <= 0 && objPanel.activeSelf == true)
        {
            objPanel.SetActive(false);
            return;
        }
        else if (iCount > 0 && objPanel.activeSelf == false)
        {
            objPanel.SetActive(true);
        }

        // Example: 13 coin goods / 6 per page = 2.17, rounded up to 3 pages; 3 gifts / 2 per page
        // = 1.5, giving 2 pages.
        int iPageCount = Mathf.CeilToInt(iCount / fPageGoodNum);
        // Read before any reparenting, so it counts every existing page and separates pooled pages
        // from ones that must be cloned.
        int iTotalChildCount = objPanel.transform.childCount + objCreate.transform.childCount;

        StringBuilder tmpSB = new StringBuilder();
        // A single page has nothing to scroll to, so dragging is switched off.
        if (iPageCount <= 1)
        {
            objPanel.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            objPanel.GetComponent<UIScrollView>().enabled = true;
        }

        int i = 1;
        for (; i <= iPageCount; ++i)
        {
            tmpSB.Length = 0;
            tmpSB.Append("Template");
            tmpSB.Append(i.ToString());

            GameObject objTmp = null;
            if (i > iPageCount)
            {//隐藏多余的模板
                if (i <= objPanel.transform.childCount)
                {
                    objTmp = objPanel.transform.FindChild(tmpSB.ToString()).gameObject;
                    objTmp.SetActive(false);
                    objTmp.transform.parent = objCreate.transform;
                    continue;
                }
                break;
            }

            // Only a freshly cloned page gets the info component added to its slots; reused pages
            // are expected to carry it already.
            bool bCreate = false;
            if (i <= objPanel.transform.childCount)
            {//Panel下面还有模板
                objTmp = objPanel.transform.FindChild(tmpSB.ToString()).gameObject;
            }
            else
            {
                // Example: Panel holds Template1-2 and the pool holds Template3. At i = 3 the page
                // comes from the pool; at i = 4 nothing is left (4 > 3), so a clone is made.
                if (i <= iTotalChildCount)
                {//obj_Create下面还有模板
                    objTmp = objCreate.transform.FindChild(tmpSB.ToString()).gameObject;
                }
                else
                {//没有可用的模板,创建新的模板
                    bCreate = true;
                    objTmp = GameObject.Instantiate(objTemplate) as GameObject;
                }
            }

            if (objTmp == null)
            {
                Debug.Log("Instantiate Template error");
                return;
            }

            // Reparenting keeps world scale by changing the local one, so scale is reset to one
            // before the page is placed at its x slot.
            float fCurX = fStartX + fOffsetX * (i - 1);
            objTmp.name = tmpSB.ToString();
            objTmp.transform.parent = objPanel.transform;
            objTmp.transform.localScale = Vector3.one;
            objTmp.transform.localPosition = new Vector3(fCurX, 0f, 0f);
            objTmp.SetActive(true);

            int iMax = (int)(fPageGoodNum);
            int j = 1;
            for (; j <= iMax; ++j)
            {
                tmpSB.Length = 0;
                tmpSB.Append("Img");
                tmpSB.Append(j.ToString());
                string sName = tmpSB.ToString();
                GameObject objTmpGood = objTmp.transform.FindChild(sName).gameObject;

                // Flat index into the tab's goods list: page 2, slot 3 at 6 per page gives
                // (2-1)*6+3-1 = 8.
                int iTmpIndex = (i - 1) * iMax + j - 1;

                if (emType == emShopTab.em_Shop_Coin)
                {
                    if (bCreate)
                    {
                        objTmpGood.AddComponent<CoinInfoUI>();
                    }
                    CoinGoodInfo tmpInfo = Singleton<ShopDataMgr>.Instance.GetCoinGood(iTmpIndex);
                    // Slots past the end of the list are hidden, as are slots ShopDataMgr has no
                    // entry for. With 13 goods, for example, the last 5 slots of page 3 are
                    // hidden.
                    if (iTmpIndex >= iCount || tmpInfo == null)
                    {
                        objTmpGood.SetActive(false);
                    }
                    else
                    {
                        objTmpGood.SetActive(true);
                        objTmpGood.GetComponent<CoinInfoUI>().SetGoodUI(tmpInfo.m_iTagID, iTmpIndex, tmpInfo.m_iGoodID, objTmpGood, this);
                    }
                }
                else if (emType == emShopTab.em_Shop_Diamond)
                {
                    // Same slot handling as the coin branch, using DiamondInfoUI and the diamond
                    // list.
                    if (bCreate)
                    {
                        objTmpGood.AddComponent<DiamondInfoUI>();
                    }
                    DiamondGoodInfo tmpInfo = Singleton<ShopDataMgr>.Instance.GetDiamondGood(iTmpIndex);
                    if (iTmpIndex >= iCount || tmpInfo == null)
                    {
                        objTmpGood.SetActive(false);
                    }
                    else
                    {
                        objTmpGood.SetActive(true);
                        objTmpGood.GetComponent<DiamondInfoUI>().SetGoodUI(tmpInfo.m_iTagID, iTmpIndex,
                                                                            tmpInfo.m_iGoodID, objTmpGood, this);
                    }
                }
                else if (emType == emShopTab.em_Shop_Gift)
                {
                    // Same slot handling as the coin branch, using GiftInfoUI and the gift list.
                    if (bCreate)
                    {
                        objTmpGood.AddComponent<GiftInfoUI>();
                    }
                    GiftGoodInfo tmpInfo = Singleton<ShopDataMgr>.Instance.GetGiftGood(iTmpIndex);
                    if (iTmpIndex >= iCount || tmpInfo == null)
                    {
                        objTmpGood.SetActive(false);
                    }
                    else
                    {
                        objTmpGood.SetActive(true);
                        objTmpGood.GetComponent<GiftInfoUI>().SetGoodUI(tmpInfo.m_iTagID, iTmpIndex,
                                                                            tmpInfo.m_iGoodID, objTmpGood, this);
                    }
                }
            }
        }

        // After the main loop i is iPageCount + 1. Pages from there up to Panel's child count are
        // deactivated and moved to obj_Create; shrinking from 3 pages to 2, for example, parks
        // Template3. The bound is read once, so reparenting inside the loop does not shorten it.
        for (int iPanelChildCount = objPanel.transform.childCount; iPanelChildCount >= i; ++i)
        {
            tmpSB.Length = 0;
            tmpSB.Append("Template");
            tmpSB.Append(i.ToString());
            GameObject objTmp = objPanel.transform.FindChild(tmpSB.ToString()).gameObject;
            objTmp.SetActive(false);
            objTmp.transform.parent = objCreate.transform;
        }
    }

    /// <summary>
    /// Does nothing while the shop object is inactive, so goods data arriving after the shop closes
    /// does not rebuild pages. Otherwise it shows the requested tab and rebuilds its pages.
    /// </summary>
    public void UpdateUI(emShopTab emType)
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }

        if (emType == emShopTab.em_Shop_Coin)
        {
            showCoinPanel();
        }
        else if (emType == emShopTab.em_Shop_Diamond)
        {
            showDiamondPanel();
        }
        else if (emType == emShopTab.em_Shop_Gift)
        {
            showGiftPanel();
        }

        setPanelData(emType);
    }

    void SendQueryShopLayout(int iLayout)
    {
        Singleton<ShopDataMgr>.Instance.SendQueryShopLayout(iLayout);
    }

    void sendQueryGoodData(int iTagID)
    {
        Singleton<ShopDataMgr>.Instance.SendQueryGoodData(iTagID);
    }

    public void SendShopTestMaxBuy(int iGoodID, int iPrice)
    {
        Singleton<ShopDataMgr>.Instance.SendShopTestMaxBuy(iGoodID,
                                                    Defines.PayChannelE.Pay_Channel_Unknown, string.Empty);
    }

    /// <summary>
    /// Hands the order to the Android activity's acceptOrderGoods method through the Java bridge,
    /// passing "Panel_Shop" first. Any exception from the bridge is caught and its stack trace
    /// collected locally, so a failed call does not reach the caller.
    /// </summary>
    public void SubmitBuy(int shopID, int goodID, string goodsName, float goodsPrice)
    {
        string mRes = string.Empty;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("acceptOrderGoods", "Panel_Shop", shopID, goodID, goodsName, goodsPrice);
        }
        catch (UnityException e)
        {
            mRes += e.StackTrace;
        }
        catch (Exception exce)
        {
            mRes += exce.StackTrace;
        }
    }

    /// <summary>
    /// Parses msg as a JSON object whose values must all be integers, then asks NetMgr for payment
    /// info with the goods type, goods ID, platform and type. A missing key throws
    /// KeyNotFoundException from the Dictionary indexer.
    /// </summary>
    public void applyOrderParams(string msg)
    {
        //定义参数
        Dictionary<string, int> amsg = JsonMapper.ToObject<Dictionary<string, int>>(msg);
        int mPayPlat = amsg["payPlat"];
        int mPayType = amsg["payType"];
        int mGoodsType = amsg["goodsType"];
        int mGoodsId = amsg["goodsId"];
        //调用平台订单接口
        MileZa.Net.NetMgr.GetSingletonPtr().SendGetPayInfo(mGoodsType, mGoodsId, mPayPlat, mPayType, String.Empty);
    }

    /// <summary>
    /// Set once acceptOrderParams forwards an order; OnApplicationFocus reads it to keep the
    /// loading overlay up while payment runs.
    /// </summary>
    public bool bPaying = false;
    /// <summary>
    /// Sets bPaying before passing the order ID and parameters to the activity's acceptOrderParams,
    /// so later focus changes no longer close the overlay. Bridge exceptions are caught as in
    /// SubmitBuy.
    /// </summary>
    public void acceptOrderParams(string orderId, string orderParams)
    {
        bPaying = true;
        string mRes = null;
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("acceptOrderParams", orderId, orderParams);
        }
        catch (UnityException e)
        {
            mRes += e.StackTrace;
        }
        catch (Exception exce)
        {
            mRes += exce.StackTrace;
        }
    }

    /// <summary>
    /// Only a result string of exactly "0" force-closes the loading overlay; any other value leaves
    /// it showing.
    /// </summary>
    public void passOrderResult(string msg)
    {
        if (msg == "0")
        {
            LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
        }
    }
}
