/*
 * Keeps the client's shop catalogue in one singleton. A layout request fills two-way maps between
 * server tag ids and the coin, diamond and gift tabs. Per-tag goods requests then fill three typed
 * display lists and a lookup of goods by id. SendQueryShopLayout must run first, because
 * SynShopLayout builds the maps and then calls SendQueryGoodData, which either redraws from cached
 * lists or asks the server, whose reply arrives in SynGoodsData. The purchase check, payment
 * result and payment-parameter methods all read goods back from the id lookup filled along this
 * path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using sg.gf.mina.Entity;
using MileZa.Net;
using Defines;

/// <summary>
/// 商城数据管理
/// </summary>
public class ShopDataMgr : Singleton<ShopDataMgr>
{
    /// <summary>
    /// Shop id and layout version from the last layout sync. -1 means no layout is held, and a
    /// version of -1 is the only state in which SendQueryShopLayout sends a request.
    /// </summary>
    private int m_iShopID = -1;
    private int m_iShopDataVer = -1;

    /// <summary>
    /// Display entries for each tab, built by updateGoodsData. A non-empty list counts as already
    /// loaded, so SendQueryGoodData skips the server fetch and SynGoodsData skips rebuilding.
    /// </summary>
    private List<CoinGoodInfo> m_lsCoin = new List<CoinGoodInfo>();
    private List<DiamondGoodInfo> m_lsDiamond = new List<DiamondGoodInfo>();
    private List<GiftGoodInfo> m_lsGift = new List<GiftGoodInfo>();
    /// <summary>
    /// Raw server goods keyed by goods id; for a repeated id the first entry wins. Purchase and
    /// payment callbacks look goods up here, so they ignore any id that updateGoodsData did not
    /// store.
    /// </summary>
    private Dictionary<int, NetGoodsVO> m_dicAllGoods = new Dictionary<int, NetGoodsVO>();
    /// <summary>
    /// Last goods array received for each tag id. A later reply carrying null goods can still find
    /// its tab type from the first stored item.
    /// </summary>
    private Dictionary<int, NetGoodsVO[]> m_dicTagToSrvData = new Dictionary<int, NetGoodsVO[]>();

    /// <summary>
    /// Two-way maps between server tag ids and tabs, filled in SynShopLayout. Both use Add, so each
    /// tab type may appear only once per layout; a repeat throws.
    /// </summary>
    private Dictionary<int, emShopTab> m_dicTagToData = new Dictionary<int, emShopTab>();
    private Dictionary<emShopTab, int> m_dicDataToTag = new Dictionary<emShopTab, int>();
    /// <summary>
    /// Pending tab request. SendQueryShopLayout sets it to a tab type number (1, 2 or 3).
    /// SynShopLayout swaps that for the matching tag id, SendQueryGoodData sets it to the requested
    /// tag id, and SynGoodsData clears it to -1.
    /// </summary>
    private int m_iQueryTmpTagID = -1;
    /// <summary>
    /// Holds the first three tag ids of the last layout, in server order. Reset sets them to -1,
    /// and tags past the third are not stored here.
    /// </summary>
    public int[] m_iTagsID = new int[] { 1, 2, 3 };

    /// <summary>
    /// Empties every list and map and marks the layout as absent, which lets SendQueryShopLayout
    /// send again. The pending request value is left alone, so a tab chosen just before a sync
    /// survives it.
    /// </summary>
    public void Reset()
    {
        m_lsCoin.Clear();
        m_lsDiamond.Clear();
        m_lsGift.Clear();
        m_dicAllGoods.Clear();
        m_dicTagToData.Clear();
        m_dicDataToTag.Clear();
        m_dicTagToSrvData.Clear();

        m_iTagsID[0] = -1;
        m_iTagsID[1] = -1;
        m_iTagsID[2] = -1;

        m_iShopID = -1;
        m_iShopDataVer = -1;
    }

    /// <summary>
    /// Returns the tag id for a tab, or -1 when no layout is synced or the layout has no tag of
    /// that type.
    /// </summary>
    public int GetShopTag(emShopTab emType)
    {
        if (m_dicDataToTag.ContainsKey(emType))
        {
            return m_dicDataToTag[emType];
        }

        return -1;
    }

    /// <summary>
    /// Returns the live list, so callers see later loads and clears made by Reset.
    /// </summary>
    public List<CoinGoodInfo> CoinList
    {
        get
        {
            return m_lsCoin;
        }
    }
    /// <summary>
    /// 钻石商品列表
    /// </summary>
    public List<DiamondGoodInfo> DiamondList
    {
        get
        {
            return m_lsDiamond;
        }
    }
    /// <summary>
    /// 礼包列表
    /// </summary>
    public List<GiftGoodInfo> GiftList
    {
        get
        {
            return m_lsGift;
        }
    }
    /// <summary>
    /// 获取欢乐豆列表信息
    /// </summary>
    /// <param name="iIdx"></param>
    /// <returns></returns>
    public CoinGoodInfo GetCoinGood(int iIdx)
    {
        // Any index outside 0..Count-1, including every index on an empty list, returns null
        // instead of throwing.
        if (iIdx < 0 || iIdx >= m_lsCoin.Count)
        {
            return null;
        }
        return m_lsCoin[iIdx];
    }

    /// <summary>
    /// 获取钻石商品列表信息
    /// </summary>
    /// <param name="iIdx"></param>
    /// <returns></returns>
    public DiamondGoodInfo GetDiamondGood(int iIdx)
    {
        if (iIdx < 0 || iIdx >= m_lsDiamond.Count)
        {
            return null;
        }
        return m_lsDiamond[iIdx];
    }

    /// <summary>
    /// 获取礼包信息
    /// </summary>
    /// <param name="iIdx"></param>
    /// <returns></returns>
    public GiftGoodInfo GetGiftGood(int iIdx)
    {
        if (iIdx < 0 || iIdx >= m_lsGift.Count)
        {
            return null;
        }
        return m_lsGift[iIdx];
    }

    //刷新商品数据
    private void updateGoodsData(NetGoodsVO[] goods)
    {
        // Each good's vKey is a comma list. Field 0 picks the table (1 coin, 2 diamond, 3 gift),
        // field 1 the goods or gift icon, and for coin and diamond goods field 2 the item icon.
        // Goods with any other table number are skipped and never reach the lookup. Entries are
        // appended without clearing, so callers run this only while the target list is empty.
        for (int z = 0; z < goods.Length; z++)
        {
            NetGoodsVO good = goods[z];
            string[] vKey = good.vKey.Split(new char[] { ',' });
            int iTableType = int.Parse(vKey[0]);

            if (iTableType == 1) //乐币表
            {
                CoinGoodInfo coinGood = new CoinGoodInfo();
                coinGood.m_btPriceType = good.priceType;
                coinGood.m_iTagID = good.tagId;
                coinGood.m_iGoodID = good.id;
                // Coin and diamond goods show only the first item's count, so goodsItemArray needs
                // at least one entry.
                coinGood.m_iGoodNum = good.goodsItemArray[0].num;
                coinGood.m_iPrice = good.price;
                coinGood.m_iFinalPrice = good.finalPrice;
                coinGood.m_fDiscount = good.discount;
                coinGood.m_strName = good.name;
                coinGood.m_strItemIcon = vKey[2];
                coinGood.m_strGoodIcon = vKey[1];
                coinGood.m_strExtID = good.extId;
                coinGood.m_emLayout = emShopTab.em_Shop_Coin;
                m_lsCoin.Add(coinGood);
                if (!m_dicAllGoods.ContainsKey(good.id))
                {
                    m_dicAllGoods.Add(good.id, good);
                }
            }
            else if (iTableType == 2)//钻石表
            {
                DiamondGoodInfo diaGood = new DiamondGoodInfo();
                diaGood.m_btPriceType = good.priceType;
                diaGood.m_iTagID = good.tagId;
                diaGood.m_iGoodID = good.id;
                diaGood.m_iGoodNum = good.goodsItemArray[0].num;
                diaGood.m_iPrice = good.price;
                diaGood.m_iFinalPrice = good.finalPrice;
                diaGood.m_fDiscount = good.discount;
                diaGood.m_strName = good.name;
                diaGood.m_strItemIcon = vKey[2];
                diaGood.m_strGoodIcon = vKey[1];
                diaGood.m_strExtID = good.extId;
                diaGood.m_emLayout = emShopTab.em_Shop_Diamond;
                m_lsDiamond.Add(diaGood);
                if (!m_dicAllGoods.ContainsKey(good.id))
                {
                    m_dicAllGoods.Add(good.id, good);
                }
            }
            else if (iTableType == 3)//礼包表
            {
                GiftGoodInfo giftGood = new GiftGoodInfo();
                giftGood.m_btPriceType = good.priceType;
                giftGood.m_iTagID = good.tagId;
                giftGood.m_iGoodID = good.id;
                giftGood.m_iPrice = good.price;
                giftGood.m_iFinalPrice = good.finalPrice;
                giftGood.m_fDiscount = good.discount;
                giftGood.m_strName = good.name;
                giftGood.m_strGiftIcon = vKey[1];
                giftGood.m_strExtID = good.extId;
                giftGood.m_emLayout = emShopTab.em_Shop_Gift;

                // Every gift entry fills five item slots. Slots past the server's item count get
                // an empty name and zero, and items past the fifth are dropped. For example, three
                // items fill slots 0-2 and leave slots 3-4 blank.
                for (int k = 0; k < 5; ++k)
                {
                    if (good.goodsItemArray.Length <= k)
                    {
                        giftGood.m_strItemName[k] = string.Empty;
                        giftGood.m_iItemNum[k] = 0;
                    }
                    else
                    {
                        giftGood.m_strItemName[k] = good.goodsItemArray[k].itemName;
                        giftGood.m_iItemNum[k] = good.goodsItemArray[k].num;
                    }
                }

                m_lsGift.Add(giftGood);
                if (!m_dicAllGoods.ContainsKey(good.id))
                {
                    m_dicAllGoods.Add(good.id, good);
                }
            }
        }
    }

    /// <summary>
    /// 请求商城布局数据
    /// </summary>
    public void SendQueryShopLayout(int iLayout)
    {
        // Once SynShopLayout sets a version, later calls do nothing until Reset puts it back to
        // -1. The requested tab type is kept so the sync can open that tab.
        if (m_iShopDataVer == -1)
        {
            LoadingUI.Instance.ShowLoading(15f, LoadingTypeE.em_Type_Shop);
            m_iQueryTmpTagID = iLayout;
            NetMgr.GetSingletonPtr().SendQueryShopLayout();
        }
    }

    public void SynShopLayout(int iShopID, int iShopVer, NetShopTagVO[] tags)
    {
        // Reset runs first, so all previously loaded goods are discarded and each tab is fetched
        // again on demand.
        Reset();
        
        // Copies at most three tag ids. With two tags, the third slot keeps the -1 set by Reset.
        for (int k = 0; k < m_iTagsID.Length && k < tags.Length; ++k)
        {
            m_iTagsID[k] = tags[k].id;
        }

        m_iShopID = iShopID;
        m_iShopDataVer = iShopVer;
        int iTabsNum = tags.Length;
        int iDefaultTag = -1;
        for (int i = 0; i < iTabsNum; ++i)
        {
            string[] vKey = tags[i].vKey.Split(new char[] { ',' });
            // Tag types other than 1-3 get no mapping, so SendQueryGoodData later ignores those
            // tags.
            int iTabType = int.Parse(vKey[0]);
            if (iTabType == 1)
            {
                m_dicTagToData.Add(tags[i].id, emShopTab.em_Shop_Coin);
                m_dicDataToTag.Add(emShopTab.em_Shop_Coin, tags[i].id);
            }
            else if (iTabType == 2)
            {
                m_dicTagToData.Add(tags[i].id, emShopTab.em_Shop_Diamond);
                m_dicDataToTag.Add(emShopTab.em_Shop_Diamond, tags[i].id);
            }
            else if (iTabType == 3)
            {
                m_dicTagToData.Add(tags[i].id, emShopTab.em_Shop_Gift);
                m_dicDataToTag.Add(emShopTab.em_Shop_Gift, tags[i].id);
            }

            // Compares the pending tab type with this tag's type; if several tags match, the last
            // one wins. Example: pending type 2 with tags {id 7 type 1, id 9 type 2} gives a
            // default tag of 9.
            if ((m_iQueryTmpTagID != -1) && (m_iQueryTmpTagID == iTabType))
            {
                iDefaultTag = tags[i].id;
            }
        }
        // When no tag matched, the pending value stays as given and is still passed below as a tag
        // id. SendQueryGoodData then does nothing unless that value equals a mapped tag id.
        if (iDefaultTag != -1)
        {
            m_iQueryTmpTagID = iDefaultTag;
        }

        if (m_iQueryTmpTagID != -1)
        {
            SendQueryGoodData(m_iQueryTmpTagID);
        }
        else
        {
            // With no pending request the first tag in server order opens. This reads tags[0], so
            // the tags array must not be empty.
            SendQueryGoodData(tags[0].id);
        }
    }

    /// <summary>
    /// 请求商品数据
    /// </summary> 
    public void SendQueryGoodData(int iTagID)
    {
        // Unknown tag ids return before the loading indicator is shown.
        if (!m_dicTagToData.ContainsKey(iTagID))
        {
            return;
        }
        m_iQueryTmpTagID = iTagID;

        LoadingUI.Instance.ShowLoading(10f, LoadingTypeE.em_Type_Shop);

        emShopTab emShopType = m_dicTagToData[iTagID];
        // 1 means fetch from the server; 0 means the tab's list is already filled and the panel
        // can redraw from cache. Example: a diamond tab with an empty list gives 1 and a network
        // request. After SynGoodsData fills the list, the next call gives 0.
        int btType = 0;

        switch (emShopType)
        {
            case emShopTab.em_Shop_Coin:
                btType = m_lsCoin.Count > 0 ? 0 : 1;
                break;
            case emShopTab.em_Shop_Diamond:
                btType = m_lsDiamond.Count > 0 ? 0 : 1;
                break;
            case emShopTab.em_Shop_Gift:
                btType = m_lsGift.Count > 0 ? 0 : 1;
                break;
        }

        if (btType == 1)
        {
            NetMgr.GetSingletonPtr().SendQueryGoodData(m_iShopID, m_iShopDataVer, iTagID, btType);
        }
        else
        {
            // On the cached path, the loading shown above closes and the panel redraws at once,
            // with no network round trip.
            LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Shop);
            Panel_Shop.Instance.UpdateUI(emShopType);
        }
    }

    /// <summary>
    /// 同步商品数据
    /// </summary>
    /// <param name="iShopID"></param>
    /// <param name="iShopVer"></param>
    /// <param name="iTagID"></param>
    /// <param name="goods"></param>
    public void SynGoodsData(int iShopID, int iShopVer, int iTagID, NetGoodsVO[] goods)
    {
        // Loading closes and the pending request clears before any parsing, so even a reply with
        // an unknown table releases the UI.
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Shop);

        m_iQueryTmpTagID = -1;

        int iTableType = -1;
        // The tab type comes from the first good in the reply. If the reply is null, it comes from
        // the first good stored earlier for this tag. An empty non-null array, or null with
        // nothing stored, leaves -1 and the panel redraws with em_Shop_Max.
        if (goods != null && goods.Length > 0)
        {
            NetGoodsVO good = goods[0];
            string[] vKey = good.vKey.Split(new char[] { ',' });
            iTableType = int.Parse(vKey[0]);
        }
        else if (goods == null && m_dicTagToSrvData.ContainsKey(iTagID))
        {
            NetGoodsVO good = m_dicTagToSrvData[iTagID][0];
            string[] vKey = good.vKey.Split(new char[] { ',' });
            iTableType = int.Parse(vKey[0]);
        }

        if (iTableType == 1) //乐币表
        {
            // Goods are converted only into an empty list, so a repeated reply for a loaded tab
            // just redraws.
            if (m_lsCoin.Count <= 0)
            {
                updateGoodsData(goods);
            }
            Panel_Shop.Instance.UpdateUI(emShopTab.em_Shop_Coin);
        }
        else if (iTableType == 2)//钻石表
        {
            if (m_lsDiamond.Count <= 0)
            {
                updateGoodsData(goods);
            }
            Panel_Shop.Instance.UpdateUI(emShopTab.em_Shop_Diamond);
        }
        else if (iTableType == 3)//礼包表
        {
            if (m_lsGift.Count <= 0)
            {
                updateGoodsData(goods);
            }
            Panel_Shop.Instance.UpdateUI(emShopTab.em_Shop_Gift);
        }
        else
        {
            Panel_Shop.Instance.UpdateUI(emShopTab.em_Shop_Max);
        }

        //商品物品信息附带到客户端上来的
        if (goods != null)
        {
            // Only non-null replies are stored, so a null reply keeps this tag's earlier array.
            m_dicTagToSrvData[iTagID] = goods;
        }
    }

    /// <summary>
    /// Asks the server whether the good may be bought, using the current shop id and version and
    /// sending the channel as its integer value. Loading shows only when the send reports success.
    /// </summary>
    public void SendShopTestMaxBuy(int iGoodID, Defines.PayChannelE iChanneID = default(Defines.PayChannelE), string strExt = "")
    {
        bool bRst = NetMgr.GetSingletonPtr().SendShopTestMaxBuy(m_iShopID, m_iShopDataVer, iGoodID, (int)iChanneID, strExt);
        if (bRst)
        {
            LoadingUI.Instance.ShowLoading(0.0f, LoadingTypeE.em_Type_Shop);
        }
    }

    public void SynShopBuyMaxTest(int iResult, int iGoodID, int iChanneID, string strExt = "")
    {
        // Results 1 and 3 keep loading open on entry. Result 1 closes and reopens it around the
        // purchase submit, and result 3 starts a layout request that shows its own loading.
        if (iResult != 1 && iResult != 3)
        {
            LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Shop);
        }
        switch (iResult)
        {
            case 0:
                {

                }
            break;
            case 1:
                {
                    // On result 1 the good must be in the lookup, because SubmitBuy gets the shop
                    // id, name and final price from the stored server record. An unknown id just
                    // closes loading.
                    if (!m_dicAllGoods.ContainsKey(iGoodID))
                    {
                        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Shop);
                        return;
                    }
                    NetGoodsVO good = m_dicAllGoods[iGoodID];
                    LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Shop);
                    // Reopened with a 10-second timeout to cover the purchase submit.
                    LoadingUI.Instance.ShowLoading(10f, LoadingTypeE.em_Type_Shop);
                    Panel_Shop.Instance.SubmitBuy(good.shopId, iGoodID, good.name, good.finalPrice);
                }
                break;
            case 2:
                {
                    // Result 2 only shows a tip from string table entry 3007 and changes no state.
                    TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(3007), false);
                }
                break;
            case 3:
                {
                    NetGoodsVO good;
                    // On result 3 the shop reloads. The good's table type, from the first vKey
                    // field, is read before Reset clears the lookup, then passed on so the same
                    // tab opens once the new layout arrives. An unknown id does nothing.
                    m_dicAllGoods.TryGetValue(iGoodID, out good);
                    if (good != null)
                    {
                        string[] vKey = good.vKey.Split(new char[] { ',' });
                        int iShopTagID = int.Parse(vKey[0]);

                        // Reset must come before the layout request, because SendQueryShopLayout
                        // sends only while the version is -1.
                        Reset();
                        SendQueryShopLayout(iShopTagID);
                        TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(3008), false);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 支付完成
    /// </summary>
    /// <param name="iResult"></param>
    /// <param name="iGoodID"></param>
    public void SynPayFinished(int iResult, int iGoodID, string strExt = "")
    {
        // Results for goods missing from the lookup are dropped before the panel's paying flag is
        // cleared, so such a result leaves bPaying unchanged.
        if (!m_dicAllGoods.ContainsKey(iGoodID))
        {
            return;
        }
        Panel_Shop.Instance.bPaying = false;
        switch (iResult)
        {
            case 0:
                {

                }
                break;
            case 1:
                {
                    // Builds the success tip by replacing @ in a string-table text with what was
                    // granted. Coin and diamond goods show the first item's count followed by a
                    // unit string, so a count of 500 gives "500" plus the unit text. Gifts list up
                    // to five items, one "name count" line each.
                    NetGoodsVO good = m_dicAllGoods[iGoodID];
                    if (good == null)
                    {
                        return;
                    }

                    string[] vKey = good.vKey.Split(new char[] { ',' });
                    int iTabType = int.Parse(vKey[0]);
                    string strTemp = string.Empty;
                    string strProp = string.Empty;
                    if (iTabType == 1)
                    {
                        strTemp = Util.LoadStringCsvFromDict(3001);
                        strProp = good.goodsItemArray[0].num + Util.LoadStringCsvFromDict(1554);
                        TipDialogUI.Instance.ShowTip(strTemp.Replace("@", strProp), false);
                    }
                    else if (iTabType == 2)
                    {
                        strTemp = Util.LoadStringCsvFromDict(3002);
                        strProp = good.goodsItemArray[0].num + Util.LoadStringCsvFromDict(1553);
                        TipDialogUI.Instance.ShowTip(strTemp.Replace("@", strProp), false);
                    }
                    else if (iTabType == 3)
                    {
                        strTemp = Util.LoadStringCsvFromDict(3003);
                        // Capped at five, matching the five slots kept for gift entries.
                        int iNum = Math.Min(good.goodsItemArray.Length, 5);
                        for (int i = 0; i < iNum; i++)
                        {
                            strProp += good.goodsItemArray[i].itemName + " " + good.goodsItemArray[i].num + "\n";
                        }
                        TipDialogUI.Instance.ShowTip(strTemp.Replace("@", strProp), false);
                    }
                }
                break;
            case 2:
                {

                }
                break;
            case 3://失败
                {
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5901), false);
                }
                break;
        }
    }

    /// <summary>
    /// 发起sdk支付
    /// </summary>
    public void DoSdkPay(string strParam)
    {
        string[] vArr = strParam.Split(new char[] { ',' });

        // Passes the whole comma-separated parameter string to the SDK manager.
        Singleton<SDKManager>.Instance.DoSDKPay(strParam);
    }

    /// <summary>
    /// Joins a comma-separated SDK parameter string from strParam, whose field 0 is used as an id
    /// and field 1 as an amount, and from the good. The total is finalPrice × 100, so finalPrice 6
    /// gives 600. The order is total, name, amount, user nickname, user id, id. strParam needs at
    /// least one comma or the index into vArr throws.
    /// </summary>
    public string Get360PayParam(string strParam, NetGoodsVO good)
    {
        StringBuilder strBd = new StringBuilder();

        string[] vArr = strParam.Split(new char[] { ',' });
        string strID = vArr[0];
        string strMoney = vArr[1];

        int iTotalFee = good.finalPrice * 100;
        strBd.Append(iTotalFee.ToString());
        strBd.Append(",");
        strBd.Append(good.name);
        strBd.Append(",");
        strBd.Append(strMoney);
        strBd.Append(",");
        strBd.Append(gameInfo.getInstance().UserSelf.NickName);
        strBd.Append(",");
        strBd.Append(gameInfo.getInstance().UserId);
        strBd.Append(",");
        strBd.Append(strID);

        return strBd.ToString();
    }

    /// <summary>
    /// 获取Baidu_Pay参数
    /// </summary>
    /// <param name="strParam"></param>
    /// <param name="good"></param>
    /// <returns></returns>
    public string GetBaiDuPayParam(string strParam, NetGoodsVO good)
    {
        // Same pattern without the user fields: total, name, amount, id.
        StringBuilder strBd = new StringBuilder();

        string[] vArr = strParam.Split(new char[] { ',' });
        string strID = vArr[0];
        string strMoney = vArr[1];

        int iTotalFee = good.finalPrice * 100;
        strBd.Append(iTotalFee.ToString());
        strBd.Append(",");
        strBd.Append(good.name);
        strBd.Append(",");
        strBd.Append(strMoney);
        strBd.Append(",");
        strBd.Append(strID);

        return strBd.ToString();
    }

    /// <summary>
    /// 获取Oppo支付参数
    /// </summary>
    /// <param name="strParam"></param>
    /// <param name="good"></param>
    /// <returns></returns>
    public string GetOppoPayParam(string strParam, NetGoodsVO good)
    {
        // Shortest form: total (finalPrice × 100), name and id, with the same need for two fields
        // in strParam.
        StringBuilder strBd = new StringBuilder();

        string[] vArr = strParam.Split(new char[] { ',' });
        string strID = vArr[0];
        string strMoney = vArr[1];

        int iTotalFee = good.finalPrice * 100;
        strBd.Append(iTotalFee.ToString());
        strBd.Append(",");
        strBd.Append(good.name);
        strBd.Append(",");
        strBd.Append(strID);

        return strBd.ToString();
    }
}
