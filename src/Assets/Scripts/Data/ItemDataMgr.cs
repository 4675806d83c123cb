/*
 * Holds the player's item inventory as a list of ItemData, each pairing item info from the item
 * CSV with a count and an optional count-change callback. SynAddItem merges server item counts
 * into the list, creates entries for unknown IDs, rebuilds the bag display list and refreshes the
 * bag dialog if it is open. The Send methods show a loading indicator and send a request through
 * NetMgr; the matching Syn callbacks show result tips or hand off to dialogs, then close that
 * indicator. The pearl count is mirrored into the user's PearlNum through a callback attached when
 * the pearl entry is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using sg.gf.mina.Entity;
using MileZa.Net;

/// <summary>
/// Result codes in give and sell replies, starting at 0 for failure.
/// </summary>
public enum emItemMsgResult
{
	em_TYPE_ITEM_FAIL = 0,							//失败
	em_TYPE_ITEM_SUCCESS,							//成功
	em_TYPE_ITEM_NOT_EXIST,							//物品不存在
	em_TYPE_ITEM_NOT_ENOUGH,						//物品不足
	em_TYPE_ITEM_LESS_LEVEL,						//玩家等级低
	em_TYPE_ITEM_LESS_VIP_LEVEL,					//玩家VIP等级低
}

public class ItemShow
{
    /// <summary>
    /// Key for the bag entry in the display table built by UpdateItemShow.
    /// </summary>
    public const string SHOW_BAG = "bag";
}
/// <summary>
/// Item description, filled from the item CSV in SynAddItem.
/// </summary>
public class Item
{
    public int m_iItemID;
    public int m_iItemType;
    public string m_strName = string.Empty;
    public string m_strIcon = string.Empty;
    public float m_fSell;
}
public class ItemData
{
    /// <summary>
    /// Only one callback is kept; SetNumChangeNotify replaces any previous one.
    /// </summary>
    private ItemNotify OnNumNotify;

    public int ID
    {
        get { return m_Item.m_iItemID; }
    }
    public int Num
    {
        get { return m_iItemNum; }
        // Every assignment invokes the callback, even when the value is unchanged or zero.
        set 
        {
            m_iItemNum = value; 
            if (OnNumNotify != null)
            {
                OnNumNotify(m_iItemNum);
            }
        }
    }
    public Item ItemInfo
    {
        get { return m_Item; }
        set { m_Item = value; }
    }

    public void SetNumChangeNotify(ItemNotify cb)
    {
        OnNumNotify = cb;
    }

    public delegate void ItemNotify(int iParm);

    Item m_Item;
    int m_iItemNum;

}

public class ItemDataMgr : Singleton<ItemDataMgr>
{
    private List<ItemData> m_listItem = new List<ItemData>();
    /// <summary>
    /// Maps a display-position string to a List&lt;ItemData&gt; of the items shown there; in this
    /// class only the bag key is filled.
    /// </summary>
    private Hashtable m_ItemShow = new Hashtable();

    public ItemDataMgr()
    {

    }

    public void Reset()
    {
        m_listItem.Clear();
        m_ItemShow.Clear();
    }

    public ItemData GetItem(int iItemID)
    {
        int count = m_listItem.Count;
        // Linear search by ID through GetItemByIndex; returns null on an empty list or when the ID
        // is absent.
        if (count <= 0)
        {
            return null;
        }

        for (int i = 0; i < count; i++)
        {
            ItemData data = GetItemByIndex(i);
            if (data != null)
            {
                if (data.ID == iItemID)
                {
                    return data;
                }
            }
        }

        return null;
    }

    public int GetItemCount(int iItemID)
    {
        // An absent item counts as 0.
        ItemData item = GetItem(iItemID);
        if (item == null)
        {
            return 0;
        }

        return item.Num;
    }


    public ItemData GetItemByIndex(int iIdx)
    {
        if (m_listItem.Count <= 0)
        {
            return null;
        }

        // An index at or past the end returns null.
        if (iIdx >= m_listItem.Count)
        {
            return null;
        }

        return m_listItem[iIdx];
    }

    public void DelItem(int iItemID)
    {
        // Removes only the first entry with the ID; the break stops the loop from reading past the
        // shortened list.
        for (int i = 0, max = m_listItem.Count; i < max; i++)
        {
            if (m_listItem[i].ID == iItemID)
            {
                m_listItem.RemoveAt(i);
                break;
            }
        }
    }

    private void UpdateItemData(int iItemID, int iNum)
    {
        for (int i = 0, max = m_listItem.Count; i < max; i++)
        {
            if (m_listItem[i].ID == iItemID)
            {
                // The server count replaces the stored one. A count of 0 or less is still assigned
                // first, so the callback (for pearls, the user's PearlNum) sees it, and then the
                // entry is removed.
                if (iNum <= 0)
                {
                    m_listItem[i].Num = iNum;
                    DelItem(iItemID);
                }
                else
                {
                    m_listItem[i].Num = iNum;
                }
                break;
            }
        }
    }

    /// <summary>
    /// id and num are parallel arrays of item IDs and amounts; the loading indicator stays up until
    /// SynFreeGiveCallback closes it.
    /// </summary>
    public void SendFreeGive(int iToMailID, int[]id, int[]num)
    {
        LoadingUI.Instance.ShowLoading(0, LoadingTypeE.em_Type_Item);
        NetMgr.GetSingletonPtr().sendFreeGive(iToMailID, id, num);
    }

    public void SendSell(int iItemID, int iNum)
    {
        LoadingUI.Instance.ShowLoading(0, LoadingTypeE.em_Type_Item);
        NetMgr.GetSingletonPtr().sendSellItem(iItemID, iNum);
    }

    public void SendQueryUserInfoByMailID(int iMailID)
    {
        LoadingUI.Instance.ShowLoading(0,LoadingTypeE.em_Type_Mail);
        NetMgr.GetSingletonPtr().SendQueryUserInfoByMailID(iMailID);
    }

    public void SynAddItem(int[] iItemID, int[] iNum)
    {
        // An empty array leaves everything untouched, including the bag display.
        if (iItemID.Length <= 0)
        {
            return;
        }

        for (int i = 0; i < iItemID.Length; i++)
        {
            ItemData data = GetItem(iItemID[i]);
            if (data != null)
            {
                // For a known ID the value is the new total, not an increment. Example: holding 5
                // and receiving 3 leaves 3.
                UpdateItemData(iItemID[i], iNum[i]);
            }
            else
            {
                int id = iItemID[i];

                ItemData itemD = new ItemData();
                // The callback is attached before Num is set, so the initial pearl count reaches
                // the user's PearlNum at once.
                if (id == Defines.PropType.pearl)
                {
                    itemD.SetNumChangeNotify(PearlNumNotify);
                }

                // A new entry is added even when its count is 0 or less; the Num > 0 filter in
                // UpdateItemShow keeps it out of the bag.
                itemD.Num = iNum[i];
                Item info = new Item();
                info.m_fSell = Singleton<CSVLoadMgr>.Instance.m_ItemCsv.GetSellPrice(id);
                info.m_iItemID = id;
                info.m_strIcon = Singleton<CSVLoadMgr>.Instance.m_ItemCsv.GetIconName(id);
                info.m_strName = Singleton<CSVLoadMgr>.Instance.m_ItemCsv.GetItemName(id);
                itemD.ItemInfo = info;

                m_listItem.Add(itemD);
            }
        }

        // Rebuilt once after the whole batch, so the bag list reflects every change.
        UpdateItemShow(ItemShow.SHOW_BAG);

        if (BagDialogUI.Instance.gameObject.activeSelf)
        {
            BagDialogUI.Instance.RefreshInfo();
        }
    }

    public void SynFreeGiveCallback(int iResult, int level)
    {
        // Replies arriving in any state other than OnMiddleUI return at once, before the loading
        // indicator is closed.
        if (gameInfo.getInstance().CurrentState != gameConfig.GameState.OnMiddleUI)
        {
            return;
        }
        switch ((emItemMsgResult)iResult)
        {
            case emItemMsgResult.em_TYPE_ITEM_FAIL:
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5661), true);
                break;
            case emItemMsgResult.em_TYPE_ITEM_SUCCESS:
                // On success the tip shows only when the bag dialog is open; otherwise
                // SuperGaveConfirmDialog completes the give.
                if (BagDialogUI.Instance.gameObject.activeSelf)
                {
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(6005), true);
                }
                else
                {
                    SuperGaveConfirmDialog.Instance.HandleGaveReally();
                }
                break;
            case emItemMsgResult.em_TYPE_ITEM_NOT_EXIST:
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5657), true);
                break;
            case emItemMsgResult.em_TYPE_ITEM_NOT_ENOUGH:
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5656), true);
                break;
            case emItemMsgResult.em_TYPE_ITEM_LESS_LEVEL:
                // level is substituted into the format string for the two level-requirement
                // results.
                TipDialogUI.Instance.ShowTip(string.Format(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(6010), level), false);
                break;
            case emItemMsgResult.em_TYPE_ITEM_LESS_VIP_LEVEL:
                TipDialogUI.Instance.ShowTip(string.Format(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(6011), level), false);
                break;
        }

        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Item);
    }

    public void SynSellCallback(int iResult)
    {
        if (gameInfo.getInstance().CurrentState != gameConfig.GameState.OnMiddleUI)
        {
            return;
        }

        switch ((emItemMsgResult)iResult)
        {
            case emItemMsgResult.em_TYPE_ITEM_FAIL:
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5661), true);
                break;
            case emItemMsgResult.em_TYPE_ITEM_SUCCESS:
                // On success the sale dialog handles the result; other listed codes show the
                // matching tip.
                SaleDialog.Instance.HandleSellItem();
                break;
            case emItemMsgResult.em_TYPE_ITEM_NOT_EXIST:
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5657), true);
                break;
            case emItemMsgResult.em_TYPE_ITEM_NOT_ENOUGH:
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5656), true);
                break;
        }

        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Item);
    }

    public void SynQueryUserInfoByMailID(int iMailID, int iUserID, string strNickName)
    {
        if (gameInfo.getInstance().CurrentState != gameConfig.GameState.OnMiddleUI)
        {
            return;
        }

        // The reply goes to the bag dialog if it is open, otherwise to the give dialog.
        if (BagDialogUI.Instance.gameObject.activeSelf)
        {
            BagDialogUI.Instance.HandleQueryMailInfo(iMailID, iUserID, strNickName);
        }
        else
        {
            GaveDialog.Instance.HandleQueryMailInfo(iMailID, iUserID, strNickName);
        }

        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Mail);
    }

    public void PearlNumNotify(int iNum)
    {
        gameInfo.getInstance().UserSelf.PearlNum = iNum;
    }

    private void UpdateItemShow(string showPos)
    {
        // The existing list object is cleared and refilled rather than replaced, so a list
        // returned earlier by GetItemShow sees the new contents.
        if (m_ItemShow.ContainsKey(showPos))
        {
            (m_ItemShow[showPos] as List<ItemData>).Clear();
        }
        else
        {
            m_ItemShow.Add(showPos, new List<ItemData>());
        }
        for (int i = 0; i < m_listItem.Count; i++)
        {
            // Only items with a positive count that Util.IsCanShowItem allows for this position
            // are included.
            if (m_listItem[i].Num > 0 && Util.IsCanShowItem(m_listItem[i].ID, showPos))
            {
                (m_ItemShow[showPos] as List<ItemData>).Add(m_listItem[i]);
            }
        }

        (m_ItemShow[showPos] as List<ItemData>).Sort(new ItemCompare());
    }

    /// <summary>
    /// Returns null for a position UpdateItemShow has never built.
    /// </summary>
    public List<ItemData> GetItemShow(string showPos)
    {
        if (m_ItemShow.ContainsKey(showPos))
        {
            return m_ItemShow[showPos] as List<ItemData>;
        }

        return null;
    }

    private class ItemCompare : IComparer<ItemData>
    {
        /// <summary>
        /// Orders by ID, descending; equal IDs compare as 0. Example: IDs 3, 10, 7 sort to 10, 7,
        /// 3.
        /// </summary>
        public int Compare(ItemData itemA, ItemData itemB)
        {
            if (itemA.ID.CompareTo(itemB.ID) != 0)
            {
                return itemB.ID.CompareTo(itemA.ID);
            }

            return 0;
        }
    }

}
