using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
/// <summary>
/// Holds one loader per table. The fields stay null until PreCsvLoad has run.
/// </summary>
public class CSVLoadMgr : Singleton<CSVLoadMgr>
{
    private bool bInit = false;
    public StringCsv m_stringCSV;
    public UpgradeAwardsCsv m_upgradeAwardCSV;
    public InstructCsv m_instructCSV;
    public PearlExchangeCSV m_pearlExchangeCSV;
    public LotteryCsv m_lotteryCsv;
    public SceneryRequireLevelCsv m_sceneryRequireLevelCsv;
    
    public WeaponInfoCsv m_WeaponInfoCsv;
    public WeaponFocusCsv m_WeaponFocusCsv;
    public GoodsCsv m_GoodsCsv;
    public VipCsv m_VipCsv;
    public ItemCsv m_ItemCsv;

    public SuperWeaponCsv m_SuperWeapon;

    public CommonExpressionsCsv m_CommonExpressionsCsv;

    public TollgateCSV m_TollgateCSV;

    public MusicCsv m_MusicCsv;

    /// <summary>
    /// Builds every table once, and later calls return at once. bInit is set only after the last
    /// table is created. If any constructor throws, the flag stays false and the next call creates
    /// every table again from the start.
    /// </summary>
    public void PreCsvLoad()
    {
        if (bInit)
        {
            return;
        }
        // The string table is assigned first because ItemCsv and PearlExchangeCSV look up names
        // and descriptions through CSVLoadMgr.Instance.m_stringCSV while processing their rows. If
        // it were still null at that point, those lookups would throw NullReferenceException.
        m_stringCSV = new StringCsv("string");
        m_upgradeAwardCSV = new UpgradeAwardsCsv("UpgradeAwards");
        m_instructCSV = new InstructCsv("csv_instructInfo");
        m_pearlExchangeCSV = new PearlExchangeCSV("exchangeCenter");

        m_lotteryCsv = new LotteryCsv("Lottery");
        m_sceneryRequireLevelCsv = new SceneryRequireLevelCsv("csv_sceneryRequireLevel");

        m_WeaponInfoCsv = new WeaponInfoCsv("WeaponInfo");
        m_WeaponFocusCsv = new WeaponFocusCsv("WeaponFocus");

        m_GoodsCsv = new GoodsCsv("shop");
        m_VipCsv = new VipCsv("vip");

        m_ItemCsv = new ItemCsv("item");
        m_SuperWeapon = new SuperWeaponCsv("SuperWeapon");

        m_CommonExpressionsCsv = new CommonExpressionsCsv("CommonExpressions");
        m_TollgateCSV = new TollgateCSV("TollgateMat");

        m_MusicCsv = new MusicCsv("music");

        bInit = true;
    }
}




/// <summary>
/// One row of the coin conversion table. Only baseNum and aniCount are filled by postProcess.
/// </summary>
public class CoinTurnCsvStruct
{
    public int id;
    public int baseNum;
    public int aniCount;
}
/// <summary>
/// 金币转换CSV
/// </summary>
public class CoinTurnCsv : config.csvloader
{
    private Dictionary<int, CoinTurnCsvStruct> _dic = new Dictionary<int, CoinTurnCsvStruct>();

    public CoinTurnCsv(string fileName)
        : base(fileName, true, false)
    {
        
    }

    public int GetAniCount(int id)
    {
        // Throws KeyNotFoundException for an id that is not in the table.
        return _dic[id].aniCount;
    }

    private int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        // An empty cell reads as 0. Any other text that is not an integer makes int.Parse throw
        // FormatException.
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }

    protected override void postProcess()
    {
        // Reading starts at row 2, so rows 0 and 1 are never treated as data. A non-numeric first
        // cell makes int.Parse throw, and a repeated id makes _dic.Add throw ArgumentException.
        for (int i = 2; i < RowCount; i++)
        {
            string str = this[i, 0];
            if (str.Equals(String.Empty))
                continue;

            int id = int.Parse(str);

            CoinTurnCsvStruct struct1 = new CoinTurnCsvStruct();

            struct1.baseNum = GetAttrValueToInt(id, "baseNum");
            struct1.aniCount = GetAttrValueToInt(id, "aniCount");

            _dic.Add(id, struct1);
        }
    }
}


#region 表现表
[System.Serializable]
public class CommonExpressionsStruct
{
    public int ID;
    /// <summary>
    /// Both fields come from integer columns, and an empty cell in either reads as 0.
    /// </summary>
    public int CommonExpressionsID;
}
//鱼的表现表
public class CommonExpressionsCsv : config.csvloader
{
    public Dictionary<int, CommonExpressionsStruct> Dict = new Dictionary<int, CommonExpressionsStruct>();
    public CommonExpressionsCsv()
    { 
    }


    public CommonExpressionsCsv(string fileName) : base(fileName, true, false)

    {

    }

    public string GetAttrValue(string id, string val)
    {
        // An empty id or column name short-circuits to an empty string. Otherwise id must parse as
        // an integer or int.Parse throws.
        if (id == String.Empty || val == String.Empty)
            return String.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    public int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }

    protected override void postProcess()
    {

        // Rows 0 and 1 are skipped, and rows with an empty first cell are ignored. A repeated id
        // makes Dict.Add throw ArgumentException and stops the remaining rows from loading.
        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;
            //以第一项为主键，逐行填入map
            int id = int.Parse(str);
            CommonExpressionsStruct db = new CommonExpressionsStruct();
            db.ID = GetAttrValueToInt(id, "ID");
            db.CommonExpressionsID = GetAttrValueToInt(id, "CommonExpressionsID");
            Dict.Add(id, db);
        }
    }
}
#endregion

#region 商店
/// <summary>
/// One shop row. The same structure is used for both the plat 1 and plat 2 tables.
/// </summary>
[System.Serializable]
public class GoodsStruct
{
    public int id;
    public int name;
    public int addNum;
    public int price;
    public string iconName;
    public int smallType;
    public int bigType;
    public string nameUI;
    public int contentName;
    public int contentAddNum;
    public int isShow;
}
//商店
public class GoodsCsv : config.csvloader
{
    public Dictionary<int, GoodsStruct> m_dicAnd = new Dictionary<int, GoodsStruct>();
    public Dictionary<int, GoodsStruct> m_dicIos = new Dictionary<int, GoodsStruct>();

    public GoodsCsv()
    { 
    }


    public GoodsCsv(string fileName) : base(fileName, true, false)

    {

    }
    /// <summary>
    /// Exposes only the plat 1 entries; plat 2 entries are reachable only through m_dicIos.
    /// </summary>
    public Dictionary<int, GoodsStruct> Dict
    {
        get { return m_dicAnd; }
    }

    /// <summary>
    /// id is the sequence index in m_dicAnd, not the row id. An index that is not present throws
    /// KeyNotFoundException.
    /// </summary>
    public int ReturnCsvStructstrContent(int id)
    {
        return m_dicAnd[id].id;
    }

    public string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    public int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }

    protected override void postProcess()
    {
        // andDex and iosDex count separately, so each dictionary is keyed 0, 1, 2... in file
        // order, not by row id. For example, rows with plat 1, 2, 1 give m_dicAnd keys 0 and 1 and
        // m_dicIos key 0.
        int andDex = 0;
        int iosDex = 0;
        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);

            GoodsStruct csvStruct = new GoodsStruct();
            int plat = GetAttrValueToInt(id, "plat");
            csvStruct.id = GetAttrValueToInt(id, "id");
            csvStruct.name = GetAttrValueToInt(id, "name");
            csvStruct.addNum = GetAttrValueToInt(id, "addNum");
            csvStruct.price = GetAttrValueToInt(id, "price");
            // String columns are read with the raw first-column text and numeric columns with the
            // parsed id. Both address the same row.
            csvStruct.iconName = GetAttrValue(str, "iconName");
            csvStruct.smallType = GetAttrValueToInt(id, "smallType");
            csvStruct.bigType = GetAttrValueToInt(id, "bigType");
            csvStruct.nameUI = GetAttrValue(str, "nameUI");
            csvStruct.contentName = GetAttrValueToInt(id, "contentName");
            csvStruct.contentAddNum = GetAttrValueToInt(id, "contentAddNum");
            csvStruct.isShow = GetAttrValueToInt(id, "isShow");

            // A row whose plat is neither 1 nor 2 lands in neither dictionary. This includes an
            // empty plat cell, which reads as 0.
            if (plat == 1)
            {
                m_dicAnd.Add(andDex, csvStruct);
                andDex++;
            }
            else if (plat == 2)
            {
                m_dicIos.Add(iosDex, csvStruct);
                iosDex++;
            }
        }

    }
}
#endregion

#region 指令
public class InstructCsvStruct
{
    public InstructTypeE type;
    public int mName;
    public string spName = string.Empty;
    public string multiplyingPower = string.Empty;
    public int descrition;
}
public class InstructCsv : config.csvloader
{
    public Dictionary<int, InstructCsvStruct> Dict = new Dictionary<int, InstructCsvStruct>();


    public InstructCsv(string fileName)
        : base(fileName, true, false)
    {

    }
    string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }

    protected override void postProcess()
    {
        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);
            InstructCsvStruct struct1 = new InstructCsvStruct();
            // The cast does not check the number against InstructTypeE, so an undefined value is
            // stored as it is. An empty cell gives the value 0.
            struct1.type = (InstructTypeE)(GetAttrValueToInt(id, "type"));
            struct1.mName = GetAttrValueToInt(id, "Name");
            struct1.spName = GetAttrValue(str, "spName");
            struct1.multiplyingPower = GetAttrValue(str, "multiplyingPower");
            struct1.descrition = GetAttrValueToInt(id, "descrition");
            Dict.Add(id, struct1);
        }


    }


}
#endregion



#region 游戏道具

[System.Serializable]
public class ItemInfo
{
    public float m_fSell = 0;
    public string m_strNameUI = string.Empty;
    public string m_strBigIcon = string.Empty;
    public string m_strDesc = string.Empty;
    public string m_strItemName = string.Empty;
    public string m_strSmallIcon = string.Empty;
    public string m_showPosition = string.Empty;
}

public class ItemCsv : config.csvloader
{
    public Dictionary<int, ItemInfo> m_dicItem = new Dictionary<int, ItemInfo>();

    public ItemCsv()
    {
    }


    public ItemCsv(string fileName)
        : base(fileName, true, false)
    {
    }


    public string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    public int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }
    public float GetAttrValueToFloat(int id, string val)
    {
        string pData = GetFiledData(id, val);
        // Parsed with the invariant culture, so "1.5" reads as 1.5 even on a device whose locale
        // uses a comma as the decimal separator. An empty cell gives 0.
        return (pData != String.Empty) ? (float)(double.Parse(pData, System.Globalization.CultureInfo.InvariantCulture)) : 0f;
    }
    protected override void postProcess()
    {

        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);
            ItemInfo info = new ItemInfo();
            int itemID = GetAttrValueToInt(id, "ItemID");
            info.m_strNameUI = GetAttrValue(str, "ItmeNameUI");
            info.m_fSell = GetAttrValueToFloat(id, "Sell");
            int iDescIndex = GetAttrValueToInt(id, "Desc");
            // Desc and ItemName hold indexes into the string table. An index the table does not
            // contain gives an empty string rather than an error.
            info.m_strDesc = CSVLoadMgr.Instance.m_stringCSV.GetString(iDescIndex);
            info.m_strBigIcon = GetAttrValue(str, "BigIconName");
            info.m_strSmallIcon = GetAttrValue(str, "SmallIconName");
            info.m_showPosition = GetAttrValue(str, "ShowPosition");
            int iItemIndex = GetAttrValueToInt(id, "ItemName");
            info.m_strItemName = CSVLoadMgr.Instance.m_stringCSV.GetString(iItemIndex);
            // Keyed by the ItemID column rather than the row id. An empty ItemID is stored under
            // 0, and a repeated ItemID makes Add throw ArgumentException.
            m_dicItem.Add(itemID, info);
        }
    }

    /// <summary>
    /// Each getter below returns an empty string, or 0 for the sell price, when the item id is
    /// unknown, instead of throwing.
    /// </summary>
    public string GetUIName(int iItemID)
    {
        if (!m_dicItem.ContainsKey(iItemID))
        {
            return string.Empty;
        }
        return m_dicItem[iItemID].m_strNameUI;
    }

    public string GetDesc(int iItemID)
    {
        if (!m_dicItem.ContainsKey(iItemID))
        {
            return string.Empty;
        }
        return m_dicItem[iItemID].m_strDesc;
    }

    /// <summary>
    /// Returns the big icon; GetSmallIconName returns the small one.
    /// </summary>
    public string GetIconName(int iItemID)
    {
        if (!m_dicItem.ContainsKey(iItemID))
        {
            return string.Empty;
        }
        return m_dicItem[iItemID].m_strBigIcon;
    }

    public string GetSmallIconName(int iItemID)
    {
        if (!m_dicItem.ContainsKey(iItemID))
        {
            return string.Empty;
        }
        return m_dicItem[iItemID].m_strSmallIcon;
    }

    public string GetItemName(int iItemID)
    {
        if (!m_dicItem.ContainsKey(iItemID))
        {
            return string.Empty;
        }
        return m_dicItem[iItemID].m_strItemName;
    }

    public float GetSellPrice(int iItemID)
    {
        if (!m_dicItem.ContainsKey(iItemID))
        {
            return 0;
        }
        return m_dicItem[iItemID].m_fSell;
    }
}

#endregion

#region 彩池
[System.Serializable]
public class LotteryStruct
{
    public int ID;
    public int Name;
    public int ContentNum;
    public int ContentUnit;
    public float probability;
    public string SpriteName;
    public string textsprite;
    public int usable;
}
public class LotteryCsv : config.csvloader
{
    public Dictionary<int, LotteryStruct> Dict = new Dictionary<int, LotteryStruct>();

    public LotteryCsv()
    { 
    }


    public LotteryCsv(string fileName) : base(fileName, true, false)

    {

    }


    /// <summary>
    /// Throws KeyNotFoundException when the row id is absent from Dict.
    /// </summary>
    public int ReturnCsvStructstrContent(int id)
    {
        return Dict[id].ID;
    }

    public string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    public int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }
    public float GetAttrValueToFloat(int id, string val)
    {
        string pData = GetFiledData(id, val);
        // The invariant culture keeps "0.25" meaning 0.25 whatever the device locale. An empty
        // cell gives 0, and other non-numeric text throws FormatException.
        return (pData != String.Empty) ? float.Parse(pData, System.Globalization.CultureInfo.InvariantCulture) : 0;
    }
    protected override void postProcess()
    {

        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);

            LotteryStruct struct1 = new LotteryStruct();
            struct1.ID = GetAttrValueToInt(id, "ID");
            struct1.Name = GetAttrValueToInt(id, "Name");
            struct1.ContentNum = GetAttrValueToInt(id, "ContentNum");
            struct1.ContentUnit = GetAttrValueToInt(id, "ContentUnit");
            struct1.probability = GetAttrValueToFloat(id, "probability");
            struct1.SpriteName = GetAttrValue(str, "spriteName");
            struct1.textsprite = GetAttrValue(str, "textsprite");
            struct1.usable = GetAttrValueToInt(id, "usable");
            Dict.Add(id, struct1);
        }
    }
}
#endregion

#region 音乐
public class MusicCsv : config.csvloader
{
    public Dictionary<int, string> Dict = new Dictionary<int, string>();

    public MusicCsv(string fileName)
        : base(fileName, true, false)
    {
    }

    /// <summary>
    /// An unknown id gives an empty string rather than an exception.
    /// </summary>
    public string GetString(int id)
    {
        if (!Dict.ContainsKey(id))
        {
            return string.Empty;
        }
        return Dict[id];
    }

    public string GetString(string strID)
    {
        // Null or empty input gives an empty string. Surrounding whitespace is trimmed before
        // parsing, so " 12 " finds id 12, but non-numeric text throws FormatException.
        if (string.IsNullOrEmpty(strID))
        {
            return string.Empty;
        }

        int id = int.Parse(strID.Trim());
        return GetString(id);
    }


    protected string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    protected int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }

    protected override void postProcess()
    {

        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;
            //以第一项为主键，逐行填入map
            int id = int.Parse(str);
            string desc = GetAttrValue(str, "desc");
            // A repeated id makes Add throw ArgumentException. An empty desc cell is stored as an
            // empty string.
            Dict.Add(id, desc);
        }
    }
}
#endregion

#region 兑换中心
//存储兑换中心表的数据
public class pearlExCsvData
{
    public byte bUIType = 0;
    public byte bType = 0;
    public int iGoodID = 0;
    public int iPrice = 0;
    public string strName = string.Empty;
    public string strDesc = string.Empty;
    public string strIcon = string.Empty;
}
public class PearlExchangeCSV : config.csvloader
{
    //将兑换ID存储和类型存储
    Dictionary<int, byte> m_dic = new Dictionary<int, byte>();
    Dictionary<int, pearlExCsvData> m_dicReal = new Dictionary<int, pearlExCsvData>();
    Dictionary<int, pearlExCsvData> m_dicVirtual = new Dictionary<int, pearlExCsvData>();

    public PearlExchangeCSV()
    {
    }


    public PearlExchangeCSV(string fileName)
        : base(fileName, true, false)
    {
    }

    protected string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    protected int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }
    /// <summary>
    /// byte.Parse throws OverflowException for numbers outside 0 to 255 and FormatException for
    /// non-numeric text. An empty cell gives 0.
    /// </summary>
    protected byte GetAttrValueToByte(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? byte.Parse(pData) : (byte)0;
    }

    protected override void postProcess()
    {
        // Clearing first lets a second postProcess rebuild all three tables instead of failing on
        // keys left from the previous pass.
        m_dic.Clear();
        m_dicReal.Clear();
        m_dicVirtual.Clear();
        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);
            int nameIndex = GetAttrValueToInt(id, "name");
            int descIndex = GetAttrValueToInt(id, "desc");
            pearlExCsvData node = new pearlExCsvData();
            node.bUIType = GetAttrValueToByte(id, "uiType");
            node.bType = GetAttrValueToByte(id, "type");
            node.iGoodID = GetAttrValueToInt(id, "goodID");
            node.iPrice = GetAttrValueToInt(id, "price");
            node.strIcon = GetAttrValue(str, "icon");
            node.strName = CSVLoadMgr.Instance.m_stringCSV.GetString(nameIndex);
            node.strDesc = CSVLoadMgr.Instance.m_stringCSV.GetString(descIndex);

            // m_dic records the type of every row, including types other than 2 and 3, and is
            // keyed by goodID rather than the row id. A goodID used twice makes this Add throw
            // ArgumentException before either typed dictionary is touched.
            m_dic.Add(node.iGoodID, node.bType);
            // Only types 2 and 3 are stored with their data. Rows of any other type are known to
            // m_dic but have no entry to return.
            if (node.bType == 2)
            {
                m_dicReal.Add(node.iGoodID, node);
            }
            else if (node.bType == 3)
            {
                m_dicVirtual.Add(node.iGoodID, node);
            }
        }
    }

    /// <summary>
    /// Returns null when the good is unknown, or when its recorded type is neither 2 nor 3.
    /// </summary>
    public pearlExCsvData GetGoodInfo(int iGoodID)
    {
        if (!m_dic.ContainsKey(iGoodID))
        {
            return null;
        }

        byte bType = m_dic[iGoodID];
        if (bType == 2)
        {
            return GetRealGoodInfo(iGoodID);
        }
        else if (bType == 3)
        {
            return GetVirtualGoodInfo(iGoodID);
        }
        return null;
    }

    private pearlExCsvData GetRealGoodInfo(int iGoodID)
    {
        if (!m_dicReal.ContainsKey(iGoodID))
        {
            return null;
        }
        return m_dicReal[iGoodID];
    }

    private pearlExCsvData GetVirtualGoodInfo(int iGoodID)
    {
        if (!m_dicVirtual.ContainsKey(iGoodID))
        {
            return null;
        }
        return m_dicVirtual[iGoodID];
    }

    /// <summary>
    /// Counts only type 2 goods; rows of other types are not included.
    /// </summary>
    public int RealGoodCount
    {
        get { return m_dicReal.Count; }
    }

    public int VirtualGoodCount
    {
        get { return m_dicVirtual.Count; }
    }
}
#endregion

#region 景点
public class SceneryRequireLevelStruct
{
    public int level;
    public string icon = string.Empty;
    public string levelRestrict = string.Empty;
}

public class SceneryRequireLevelCsv : config.csvloader
{
    public Dictionary<int, SceneryRequireLevelStruct> Dict = new Dictionary<int, SceneryRequireLevelStruct>();


    public SceneryRequireLevelCsv(string fileName) : base(fileName, true, false)
    { }


    int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }
    string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    protected override void postProcess()
    {
        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);

            SceneryRequireLevelStruct struct1 = new SceneryRequireLevelStruct();
            struct1.level = GetAttrValueToInt(id, "level");
            struct1.icon = GetAttrValue(str, "icon");
            struct1.levelRestrict = GetAttrValue(str, "levelRestrict");
            Dict.Add(id, struct1);

        }
    }
}
#endregion

#region 表现表
//动态数据表

public class StringCsv : config.csvloader
{
    public Dictionary<int, string> Dict = new Dictionary<int, string>();

    public StringCsv()
    { 
    }


    public StringCsv(string fileName)
        : base(fileName, true, false)
    {

    }

    /// <summary>
    /// An unknown id gives an empty string, so callers such as ItemCsv get a blank text instead of
    /// an exception.
    /// </summary>
    public string GetString(int id)
    {
        if (!Dict.ContainsKey(id))
        {
            return string.Empty;
        }
        return Dict[id];
    }

    public string GetString(string strID)
    {
        // Null or empty input gives an empty string. " 7 " is trimmed and finds id 7, while text
        // that is not an integer throws FormatException.
        if (string.IsNullOrEmpty(strID))
        {
            return string.Empty;
        }

        int id = int.Parse(strID.Trim());
        return GetString(id);
    }

    protected string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    protected int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }

    protected override void postProcess()
    {

        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);
            string desc = GetAttrValue(str, "desc");
            // Ids must be unique across the table; a repeat makes Add throw ArgumentException.
            Dict.Add(id, desc);
        }
    }
}
#endregion

#region 超级枪
[System.Serializable]
public class SuperWeaponStruct
{
    public int ID;
    public int ItemID;
}
public class SuperWeaponCsv : config.csvloader
{
    public Dictionary<int, SuperWeaponStruct> Dict = new Dictionary<int, SuperWeaponStruct>();

    public SuperWeaponCsv()
    { 
    }


    public SuperWeaponCsv(string fileName) : base(fileName, true, false)

    {

    }


    /// <summary>
    /// Returns the ItemID column, not the ID column. An absent row id throws KeyNotFoundException.
    /// </summary>
    public int ReturnCsvStructstrContent(int id)
    {
        return Dict[id].ItemID;
    }

    public string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    public int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }
    protected override void postProcess()
    {

        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);

            SuperWeaponStruct struct1 = new SuperWeaponStruct();
            struct1.ID = GetAttrValueToInt(id, "ID");
            struct1.ItemID = GetAttrValueToInt(id, "ItemID");
            Dict.Add(id, struct1);
        }
    }
}
#endregion

#region 炮台升级打开的关卡

public class TollgateCSV : config.csvloader
{

    public TollgateCSV(string fileName) : base(fileName, true, false)
    {

    }

    protected string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }

    //获取对应炮台 对应出来的素材名.....
    public string GetMaterial1Name(int iGateIdx, int iMatIdx)
    {  
        // Reads column mat1 of row iGateIdx directly through GetFiledData, with no lookup in a
        // local dictionary.
        string szName =  GetFiledData(iGateIdx,  "mat1");
                   
        return szName;
    }

    public string  GetMaterial2Name(int iGateIdx, int iMatIdx)
    {
        string szName = GetFiledData(iGateIdx, "mat2");

        return szName;
    }

    public string GetMaterial3Name(int iGateIdx, int iMatIdx)
    {
        string szName = GetFiledData(iGateIdx, "mat3");
     
        return szName;
    }
}

#endregion

#region 升级奖励
public class UpgradeAwardsStruct
{
    public int exp;
    public int ReAwardsNumber;
    /// <summary>
    /// postProcess always overwrites LevelNum and type. For loaded rows an empty cell therefore
    /// gives 0, not these defaults of 1.
    /// </summary>
    public int LevelNum = 1;
    public int type = 1;
}

public class UpgradeAwardsCsv : config.csvloader
{
    public Dictionary<int, UpgradeAwardsStruct> Dict = new Dictionary<int, UpgradeAwardsStruct>();

    public UpgradeAwardsCsv()
    {
    }


    public UpgradeAwardsCsv(string fileName) : base(fileName, true, false)

    { 

	}


	public int ReturnCsvStructstrContent(int id)
	{
        // Throws KeyNotFoundException for an id not in Dict, unlike the ItemCsv getters, which
        // return a default.
        return Dict[id].LevelNum;
    }

    public string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }

    public int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }

    protected override void postProcess()
    {

        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);

            UpgradeAwardsStruct struct1 = new UpgradeAwardsStruct();
            struct1.LevelNum = GetAttrValueToInt(id, "lv");
            struct1.exp = GetAttrValueToInt(id, "exp");
            struct1.type = GetAttrValueToInt(id, "type");
            struct1.ReAwardsNumber = GetAttrValueToInt(id, "num");

            Dict.Add(id, struct1);


        }
    }
}
#endregion

#region 炮台

#region VIP表
[System.Serializable]
public class VipStruct
{
    public int id;
    public string name;
    public int content;
    public int price;
    public string iconName;
    public int yesorno;
}
public class VipCsv : config.csvloader
{
    public Dictionary<int, VipStruct> Dict = new Dictionary<int, VipStruct>();

    public VipCsv()
    { 
    }


    public VipCsv(string fileName) : base(fileName, true, false)

    {

    }
    public int ReturnCsvStructstrContent(int id)
    {
        return Dict[id].id;
    }

    public string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    public int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }

    protected override void postProcess()
    {

        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);

            VipStruct struct1 = new VipStruct();
            struct1.id = GetAttrValueToInt(id, "id");
            struct1.name = GetAttrValue(str, "name");
            struct1.content = GetAttrValueToInt(id, "content");
            struct1.price = GetAttrValueToInt(id, "price");
            struct1.iconName = GetAttrValue(str, "iconName");
            struct1.yesorno = GetAttrValueToInt(id, "yesorno");
            // Keyed by row position, not by the first column: the first data row (i = 2) gets key
            // 1. An empty row still uses up a number, so data in rows 2, 3 and 5 with row 4 empty
            // gives keys 1, 2 and 4.
            Dict.Add(i - 1, struct1);
        }
    }
}
#endregion

#region 聚焦炮表存表结构
public class WeaponFocusStruct
{
    public int id;
    public string Level;
    public int value;
    public int exp;
    public int accelerate;
    public int auto;
    public int cost;
    public int reward;
    public int w88Cost;
}
public class WeaponFocusCsv : config.csvloader
{
    public Dictionary<int, WeaponFocusStruct> Dict = new Dictionary<int, WeaponFocusStruct>();

    public WeaponFocusCsv()
    {
        
    }


    public WeaponFocusCsv(string fileName) : base(fileName, true, false)

    {

    }
    public void PreCsvLoad()
    {
        WeaponFocusCsv m_WeaponFocusCsv = new WeaponFocusCsv("WeaponFocus");
    }

    public int ReturnCsvStructstrContent(int id)
    {
        return Dict[id].id;
    }

    public string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    public int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }

    protected override void postProcess()
    {

        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);

            WeaponFocusStruct struct1 = new WeaponFocusStruct();
            struct1.id = GetAttrValueToInt(id, "id");
            struct1.Level = GetAttrValue(str, "Level");
            struct1.value = GetAttrValueToInt(id, "value");
            struct1.exp = GetAttrValueToInt(id, "exp");
            struct1.accelerate = GetAttrValueToInt(id, "accelerate");
            struct1.auto = GetAttrValueToInt(id, "auto");
            struct1.cost = GetAttrValueToInt(id, "cost");
            struct1.reward = GetAttrValueToInt(id, "reward");
            struct1.w88Cost = GetAttrValueToInt(id, "w88Cost");

            // Keyed by the first-column row id, so ReturnCsvStructstrContent takes a row id and
            // returns the id column. A missing row id throws KeyNotFoundException.
            Dict.Add(id , struct1);
        }
    }
}
#endregion

#region 渔网炮表存表结构
public class WeaponInfoStruct
{
    public int ID;
    public int ServerIndex;
    public int Name;
    public int BulletRelativeMuzzlePos;
    public int BulletBaseSpeed;
    public int fireRate;
    public int fishnetSize;
    public int BombSize;
    public int Price;
    public int desc;
    public string BatteryPos;
    public string BatteryScale;
    public int LevelOffset;
    public int originalvalue;
    public string iconName;
    public string namePic;
    public int w88Price;
}
public class WeaponInfoCsv : config.csvloader
{
    public Dictionary<int, WeaponInfoStruct> Dict = new Dictionary<int, WeaponInfoStruct>();

    public WeaponInfoCsv()
    {
    }


    public WeaponInfoCsv(string fileName) : base(fileName, true, false)

    {

    }
    public void PreCsvLoad()
    {
        WeaponInfoCsv m_WeaponInfoCsv = new WeaponInfoCsv("WeaponInfo");
    }

    public int ReturnCsvStructstrContent(int id)
    {
        // Because Dict is keyed by ServerIndex, id here is a ServerIndex value. A missing one
        // throws KeyNotFoundException.
        return Dict[id].ID;
    }

    public string GetAttrValue(string id, string val)
    {
        if (id == String.Empty || val == String.Empty)
            return string.Empty;

        return GetFiledData(int.Parse(id), val);
    }
    public int GetAttrValueToInt(int id, string val)
    {
        string pData = GetFiledData(id, val);
        return (pData != String.Empty) ? int.Parse(pData) : 0;
    }

    protected override void postProcess()
    {

        for (int i = 2; i < RowCount; i++)
        {
            //数据项列
            string str = this[i, 0];
            //空行
            if (str.Equals(String.Empty))
                continue;

            //以第一项为主键，逐行填入map
            int id = int.Parse(str);

            WeaponInfoStruct struct1 = new WeaponInfoStruct();
            struct1.ID = GetAttrValueToInt(id, "ID");
            struct1.ServerIndex = GetAttrValueToInt(id, "ServerIndex");
            struct1.Name = GetAttrValueToInt(id, "Name");
            struct1.BulletRelativeMuzzlePos = GetAttrValueToInt(id, "BulletRelativeMuzzlePos");
            struct1.BulletBaseSpeed = GetAttrValueToInt(id, "BulletBaseSpeed");
            struct1.fireRate = GetAttrValueToInt(id, "fireRate");
            struct1.fishnetSize = GetAttrValueToInt(id, "fishnetSize");
            struct1.BombSize = GetAttrValueToInt(id, "BombSize");
            struct1.Price = GetAttrValueToInt(id, "Price");
            struct1.desc = GetAttrValueToInt(id, "desc");
            struct1.BatteryPos = GetAttrValue(str, "BatteryPos");
            struct1.BatteryScale = GetAttrValue(str, "BatteryScale");
            struct1.LevelOffset = GetAttrValueToInt(id, "LevelOffset");
            struct1.originalvalue = GetAttrValueToInt(id, "originalvalue");
            struct1.iconName = GetAttrValue(str, "IconName");
            struct1.namePic = GetAttrValue(str, "NamePic");
            struct1.w88Price = GetAttrValueToInt(id, "w88Price");

            // Keyed by the ServerIndex column, not the first column. Two rows with the same
            // ServerIndex, or two with it empty (both read as 0), make Add throw
            // ArgumentException.
            Dict.Add(struct1.ServerIndex, struct1);
        }
    }
}
#endregion

#endregion
