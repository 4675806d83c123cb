using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HawkResource : Singleton<HawkResource>
{
    private Hashtable texts = new Hashtable();
    private Hashtable images = new Hashtable();
    private Hashtable prefabs = new Hashtable();

    public GameObject LoadPrefab(string path)
    {
        object prefab = prefabs[path];
        if (prefab == null)
        {
            prefabs.Remove(path);
            GameObject go = (GameObject)Resources.Load(path, typeof(GameObject));
            prefabs.Add(path, go);
            return go;
        }
        else
        {
            return prefab as GameObject;
        }
    }

    /// <summary>
    /// load text file
    /// </summary>
    /// <param name="path">路径不带扩展名</param>
    /// <param name="ext">text file ext</param>
    /// <returns>text file string</returns>
    public string LoadTextFile(string path, string ext)
    {
        object text = texts[path];
        if (text == null)
        {
            texts.Remove(path);
            string txt = string.Empty;
            txt = Resources.Load<TextAsset>(path).text;
            texts.Add(path, txt);
            return txt;
        }
        else
        {
            return text as string;
        }
    }

    public string LoadStringCsvFromDict(int id)
    {
        Dictionary<int, string> map = texts["string"] as Dictionary<int, string>;
        if (map == null)
        {
            texts.Remove("string");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, string> dicTemp = CSVLoadMgr.Instance.m_stringCSV.Dict;
            texts.Add("string", dicTemp);
            if (dicTemp.ContainsKey(id))
            {
                return dicTemp[id];
            }
            else
            {
#if UNITY_EDITOR
                Debug.LogWarning("no data of id = " + id);
#endif
                return string.Empty;
            }
        }
        else
        {
            if (map.ContainsKey(id))
            {
                return map[id];
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public UpgradeAwardsStruct LoadUpgradeAwardsCsvFromDict(int id)
    {
        Dictionary<int,UpgradeAwardsStruct> dict = texts["UpgradeAwardsCsv"] as Dictionary<int, UpgradeAwardsStruct>;
        if(dict == null)
        {
            texts.Remove("UpgradeAwardsCsv");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int,UpgradeAwardsStruct> d = CSVLoadMgr.Instance.m_upgradeAwardCSV.Dict;
            texts.Add("UpgradeAwardsCsv", d);
            if(d.ContainsKey(id))
            {
                return d[id];
            }
            else
            {
#if UNITY_EDITOR
                Debug.LogWarning("no data of id = " + id);
#endif
                return new UpgradeAwardsStruct();
            }
        }
        else
        {
            if(dict.ContainsKey(id))
            {
                return dict[id];
            }
            else
            {
                return new UpgradeAwardsStruct();
            }
        }
    }

    public Dictionary<int, UpgradeAwardsStruct> GetAllUpgradeAwardsCsv()
    {
        Dictionary<int, UpgradeAwardsStruct> dict = texts["UpgradeAwardsCsv"] as Dictionary<int, UpgradeAwardsStruct>;
        if (dict == null)
        {
            texts.Remove("UpgradeAwardsCsv");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, UpgradeAwardsStruct> d = CSVLoadMgr.Instance.m_upgradeAwardCSV.Dict;
            texts.Add("UpgradeAwardsCsv", d);
            return d;
        }
        else
        {           
            return dict;
        }
    }

    public InstructCsvStruct LoadInstructCsvStructCsvFromDict(int id)
    {
        Dictionary<int, InstructCsvStruct> dict = texts["InstructCsv"] as Dictionary<int, InstructCsvStruct>;
        if (dict == null)
        {
            texts.Remove("InstructCsv");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, InstructCsvStruct> d = CSVLoadMgr.Instance.m_instructCSV.Dict;
            texts.Add("InstructCsv", d);
            if (d.ContainsKey(id))
            {
                return d[id];
            }
            else
            {
                return new InstructCsvStruct();
            }
        }
        else
        {
            if (dict.ContainsKey(id))
            {
                return dict[id];
            }
            else
            {
                return new InstructCsvStruct();
            }
        }
    }

    public List<int> LoadInstructIdsByType(InstructTypeE type)
    {
        Dictionary<int, InstructCsvStruct> dict = texts["InstructCsv"] as Dictionary<int, InstructCsvStruct>;
        if (dict == null)
        {
            texts.Remove("InstructCsv");
            CSVLoadMgr.Instance.PreCsvLoad();
            dict = CSVLoadMgr.Instance.m_instructCSV.Dict;
            texts.Add("InstructCsv", dict);
        }
        List<int> idList = new List<int>();
        foreach (KeyValuePair<int, InstructCsvStruct> kv in dict)
        {
            if (kv.Value.type == type)
            {
                idList.Add(kv.Key);
            }
        }
        idList.Sort();
        return idList;
    }

    public Dictionary<int, SceneryRequireLevelStruct> LoadSceneryRequireLevel()
    {
        Dictionary<int, SceneryRequireLevelStruct> dict = texts["SceneryRequireLevelCsv"] as Dictionary<int, SceneryRequireLevelStruct>;
        if (dict == null)
        {
            texts.Remove("SceneryRequireLevelCsv");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, SceneryRequireLevelStruct> d = CSVLoadMgr.Instance.m_sceneryRequireLevelCsv.Dict;
            texts.Add("SceneryRequireLevelCsv", d);
            return d;
        }
        else
        {
            return dict;
        }
    }

    /// <summary>
    /// load images
    /// </summary>
    /// <param name="path">路径不带扩展名</param>
    /// <returns>Texture</returns>
    public Texture2D LoadTexture(string path)
    {
        object image = images[path];
        if (image == null)
        {
            images.Remove(path);
            Texture2D texture = (Texture2D)Resources.Load(path, typeof(Texture2D));
            images.Add(path, texture);
            return texture;
        }
        else
        {
            return image as Texture2D;
        }
    }

    public Dictionary<int, GoodsStruct> LoadGoods()
    {
        Dictionary<int, GoodsStruct> dict = texts["shop"] as Dictionary<int, GoodsStruct>;
        if (dict == null)
        {
            texts.Remove("shop");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, GoodsStruct> d = CSVLoadMgr.Instance.m_GoodsCsv.Dict;
            texts.Add("shop",d);
            return d;
        }
        else
        {
            return dict;
        }
    }

    public GoodsStruct GetGoodsByType(int bigType,int smallType)
    {
        Dictionary<int, GoodsStruct> dict = LoadGoods();
        foreach(GoodsStruct s in dict.Values)
        {
            if(s.bigType == bigType && s.smallType == smallType)
            {
                return s;
            }
        }
        return new GoodsStruct();
    }
    public int GetGoodsNameByType(int bigType, int smallType)
    {
        GoodsStruct struc = GetGoodsByType(bigType, smallType);
        if (struc == null)
        {
            return 0;
        }
        return struc.name;
    }

    public int GetGoodsAndroidNumber(int bigType,int smallType)
    {
        GoodsStruct struc = GetGoodsByType(bigType, smallType);
        if(struc == null)
        {
            return 0;
        }
        return struc.addNum;
    }

    public int GetGoodsIosNumber(int bigType,int smallType)
    {
        GoodsStruct struc = GetGoodsByType(bigType, smallType);
        if (struc == null)
        {
            return 0;
        }
        return struc.addNum;
    }

    public int GetGoodsIosprice(int bigType, int smallType)
    {
        GoodsStruct struc = GetGoodsByType(bigType, smallType);
        if (struc == null)
        {
            return 0;
        }
        return struc.price;
    }

    public int GetGoodsAndoridPrice(int bigType, int smallType)
    {
        GoodsStruct struc = GetGoodsByType(bigType, smallType);
        if (struc == null)
        {
            return 0;
        }
        return struc.price;
    }
    
    public string GetGoodsIconName(int bigType, int smallType) 
    {
        GoodsStruct struc = GetGoodsByType(bigType, smallType);
        if (struc == null)
        {
            return string.Empty;
        }
        return struc.iconName;
    }

    public string GetNameUiById(int bigType,int smallType)
    {
        GoodsStruct struc = GetGoodsByType(bigType, smallType);
        if (struc == null)
        {
            return string.Empty;
        }
        return struc.nameUI;
    }


    public int GetContentName(int bigType, int smallType)
    {
        GoodsStruct struc = GetGoodsByType(bigType, smallType);
        if (struc == null)
        {
            return 0;
        }
        return struc.contentName;
    }

    public int GetContentAddNum(int bigType, int smallType)
    {
        GoodsStruct struc = GetGoodsByType(bigType, smallType);
        if (struc == null)
        {
            return 0;
        }
        return struc.contentAddNum;
    }

    public int GetCountOfType(int type)
    {
        int count = 0;
        Dictionary<int, GoodsStruct> dict = LoadGoods();
        foreach(GoodsStruct s in dict.Values)
        {
            if(s.bigType == type)
            {
                count++;
            }

        }
        return count;
    }

    public LotteryStruct GetRewardContByID(int id)
    {
        Dictionary<int, LotteryStruct> dict = texts["Lottery"] as Dictionary<int, LotteryStruct>;
        if (dict == null)
        {
            texts.Remove("Lottery");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, LotteryStruct> d = CSVLoadMgr.Instance.m_lotteryCsv.Dict;
            texts.Add("Lottery", d);
            return d.ContainsKey(id) ? d[id] : new LotteryStruct();
        }
        else
        {
            return dict.ContainsKey(id) ? dict[id] : new LotteryStruct();
        }
    }

    public string GetRewardContentById(int id)
    {
        LotteryStruct lottery = GetRewardContByID(id);
        if(lottery.ContentUnit == 5604)
        {
            return lottery.ContentNum + LoadStringCsvFromDict(lottery.ContentUnit) + LoadStringCsvFromDict(lottery.Name);
        }
        else
        {
            return lottery.ContentNum + LoadStringCsvFromDict(lottery.ContentUnit);
        }
    }

    public WeaponInfoStruct GetWeaponInfo(int id)
    {
        Dictionary<int, WeaponInfoStruct> dict = texts["WeaponInfo"] as Dictionary<int, WeaponInfoStruct>;
        if (dict == null)
        {
            texts.Remove("WeaponInfo");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, WeaponInfoStruct> d = CSVLoadMgr.Instance.m_WeaponInfoCsv.Dict;
            texts.Add("WeaponInfo", d);
            return d.ContainsKey(id) ? d[id] : new WeaponInfoStruct();
        }
        else
        {
            return dict.ContainsKey(id) ? dict[id] : new WeaponInfoStruct();
        }
    }

    public string GetWeaponName(int id)
    {
        return Util.LoadStringCsvFromDict(GetWeaponInfo(id).Name);
    }

    public string GetWeaponDesc(int id)
    {
        return Util.LoadStringCsvFromDict(GetWeaponInfo(id).desc);
    }

    public int GetWeaponPrice(int id)
    {
        return GetWeaponInfo(id).w88Price;
    }

    public int GetWeaponCount()
    {
        int result = 0;
        Dictionary<int, WeaponInfoStruct> dict = texts["WeaponInfo"] as Dictionary<int, WeaponInfoStruct>;
        if (dict == null)
        {
            texts.Remove("WeaponInfo");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, WeaponInfoStruct> d = CSVLoadMgr.Instance.m_WeaponInfoCsv.Dict;
            texts.Add("WeaponInfo", d);
            foreach (KeyValuePair<int, WeaponInfoStruct> kv in d)
            {
                if (kv.Value.ServerIndex < 21)
                {
                    result += 1;
                }
            }
            return result;
        }
        else
        {
            foreach (KeyValuePair<int, WeaponInfoStruct> kv in dict)
            {
                if (kv.Value.ServerIndex < 21)
                {
                    result += 1;
                }
            }
            return result;
        }
    }

    public string GetWeaponIconName(int id)
    {
        return GetWeaponInfo(id).iconName;
    }

    public string GetWeaponNamePic(int id)
    {
        return GetWeaponInfo(id).namePic;
    }

    public VipStruct GetVipInfo(int id)
    {
        Dictionary<int, VipStruct> dict = texts["vip"] as Dictionary<int, VipStruct>;
        if (dict == null)
        {
            texts.Remove("vip");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, VipStruct> d = CSVLoadMgr.Instance.m_VipCsv.Dict;
            texts.Add("vip", d);
            return d.ContainsKey(id) ? d[id] : new VipStruct();
        }
        else
        {
            return dict.ContainsKey(id) ? dict[id] : new VipStruct();
        }
    }

    public int GetVipCount()
    {
        Dictionary<int, VipStruct> dict = texts["vip"] as Dictionary<int, VipStruct>;
        if (dict == null)
        {
            texts.Remove("vip");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, VipStruct> d = CSVLoadMgr.Instance.m_VipCsv.Dict;
            return d.Count;
        }
        else
        {
            return dict.Count;
        }
    }

    public ItemInfo GetItemByID(int ItemID)
    {
        Dictionary<int, ItemInfo> dict = texts["item"] as Dictionary<int, ItemInfo>;
        if (dict == null)
        {
            texts.Remove("item");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, ItemInfo> d = CSVLoadMgr.Instance.m_ItemCsv.m_dicItem;
            texts.Add("item", d);
            return d.ContainsKey(ItemID) ? d[ItemID] : new ItemInfo();
        }
        else
        {
            return dict.ContainsKey(ItemID) ? dict[ItemID] : new ItemInfo();
        }
    }


    public SuperWeaponStruct GetSuperWeaponStructById(int id)
    {
        Dictionary<int, SuperWeaponStruct> dict = texts["SuperWeapon"] as Dictionary<int, SuperWeaponStruct>;
        if (dict == null)
        {
            texts.Remove("SuperWeapon");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, SuperWeaponStruct> d = CSVLoadMgr.Instance.m_SuperWeapon.Dict;
            texts.Add("SuperWeapon", d);
            return d.ContainsKey(id) ? d[id] : new SuperWeaponStruct();
        }
        else
        {
            return dict.ContainsKey(id) ? dict[id] : new SuperWeaponStruct();
        }
    }

    public int GetSuperWeaponCount()
    {
        Dictionary<int, SuperWeaponStruct> dict = texts["SuperWeapon"] as Dictionary<int, SuperWeaponStruct>;
        if (dict == null)
        {
            texts.Remove("SuperWeapon");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, SuperWeaponStruct> d = CSVLoadMgr.Instance.m_SuperWeapon.Dict;
            texts.Add("SuperWeapon", d);
            return d.Count;
        }
        else
        {
            return dict.Count;
        }
    }

    public int GetItemIDById(int id)
    {
        return GetSuperWeaponStructById(id).ItemID;
    }

    public CommonExpressionsStruct GetCommonExpressionsById(int id)
    {
        Dictionary<int, CommonExpressionsStruct> dict = texts["CommonExpressions"] as Dictionary<int, CommonExpressionsStruct>;
        if (dict == null)
        {
            texts.Remove("CommonExpressions");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, CommonExpressionsStruct> d = CSVLoadMgr.Instance.m_CommonExpressionsCsv.Dict;
            texts.Add("CommonExpressions", d);
            return d.ContainsKey(id) ? d[id] : new CommonExpressionsStruct();
        }
        else
        {
            return dict.ContainsKey(id) ? dict[id] : new CommonExpressionsStruct();
        }
    }

    public int GetCommonExpressionsIDByid(int id)
    {
        return GetCommonExpressionsById(id).CommonExpressionsID;
    }

    public int GetCountOfCommonExpressions()
    {
        Dictionary<int, CommonExpressionsStruct> dict = texts["CommonExpressions"] as Dictionary<int, CommonExpressionsStruct>;
        if (dict == null)
        {
            texts.Remove("CommonExpressions");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, CommonExpressionsStruct> d = CSVLoadMgr.Instance.m_CommonExpressionsCsv.Dict;
            texts.Add("CommonExpressions", d);
            return d.Count;
        }
        else
        {
            return dict.Count;
        }
    }

    public WeaponFocusStruct LoadWeaponFocus(int Level)
    {
        int id = Level + 1;
        Dictionary<int, WeaponFocusStruct> dict = texts["WeaponFocus"] as Dictionary<int, WeaponFocusStruct>;
        if (dict == null)
        {
            texts.Remove("WeaponFocus");
            CSVLoadMgr.Instance.PreCsvLoad();
            Dictionary<int, WeaponFocusStruct> d = CSVLoadMgr.Instance.m_WeaponFocusCsv.Dict;
            texts.Add("WeaponFocus", d);
            return d.ContainsKey(id) ? d[id] : new WeaponFocusStruct();
        }
        else
        {
            return dict.ContainsKey(id) ? dict[id] : new WeaponFocusStruct();
        }
    }
}
