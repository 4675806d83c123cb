/*
 * Central static helpers for a Unity client. Most methods forward to the shared HawkResource
 * instance for prefabs, text, textures and CSV-backed tables such as goods, VIP, weapons, items,
 * notices and rewards. Many of those lookups return a numeric string id, which is turned into
 * display text through LoadStringCsvFromDict, and some then split the result on ';'. The remaining
 * helpers manage GameObjects (replacing, finding, destroying, unloading textures), build
 * platform-specific data URIs, map network error codes to text and colour NGUI labels by amount.
 * The only shared state is TextDic.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Util : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Public and static, so one table is shared by every caller for the app's lifetime. Nothing in
    /// this class writes to it; GetTextFromConfig only reads it.
    /// </summary>
    public static Dictionary<string, string> TextDic = new Dictionary<string, string>();

    /// <summary>
    /// Removes every existing T on go and then adds a fresh one, so callers get a new instance
    /// instead of a reused one. Object.Destroy is deferred to the end of the frame, so the old and
    /// new components coexist until then. Returns null when go is null.
    /// </summary>
    public static T Add<T>(GameObject go) where T : UnityEngine.Component
    {
        if (go != null)
        {
            T[] ts = go.GetComponents<T>();
            for (int i = 0; i < ts.Length; ++i)
            {
                if (ts[i] != null)
                    UnityEngine.Object.Destroy(ts[i]);
            }

            return go.gameObject.AddComponent<T>();
        }
        return null;
    }

    /// <summary>
    /// Reads go.gameObject with no null guard, so the caller must pass a live Transform.
    /// </summary>
    public static T Add<T>(Transform go) where T : UnityEngine.Component
    {
        return Add<T>(go.gameObject);
    }

    /// <summary>
    /// Base URI of the app's bundled read-only data: dataPath plus "Raw/" on iOS, a jar URI into
    /// the package's assets on Android, and dataPath plus "StreamingAssets/" elsewhere. The
    /// trailing slash matters for relative resolution: new Uri(base, "a.txt") yields
    /// .../StreamingAssets/a.txt, while without the slash the last segment would be replaced.
    /// </summary>
    public static Uri AppContentDataUri
    {
        get
        {
            string appDataPath = Application.dataPath;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return new UriBuilder
                {
                    Scheme = Uri.UriSchemeFile,
                    Path = Path.Combine(appDataPath, "Raw/")
                }.Uri;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                // On Android dataPath is the package file itself, so entries are addressed inside
                // that archive with "!/assets/". The jar scheme wraps a file URI, so the string is
                // built by hand rather than with UriBuilder.
                return new Uri("jar:file://" + appDataPath + "!/assets/");
            }
            else
            {
                return new UriBuilder
                {
                    Scheme = Uri.UriSchemeFile,
                    Path = Path.Combine(appDataPath, "StreamingAssets/")
                }.Uri;
            }

        }
    }

    /// <summary>
    /// Writable per-app directory as a file URI. The "/" is appended for the same
    /// relative-resolution reason as the content URI.
    /// </summary>
    public static Uri AppPersistentDataUri
    {
        get
        {
            return new UriBuilder
            {
                Scheme = Uri.UriSchemeFile,
                Path = Application.persistentDataPath + "/"
            }.Uri;
        }
    }
    /// <summary>
    /// Returns a plain path, not a URI, unlike the two properties above.
    /// </summary>
    public static string GetDataDir()
    {
        return Application.dataPath;
    }

    /// <summary>
    /// Unity's overloaded == treats already-destroyed objects as null, so a repeated call is
    /// skipped. The destruction itself happens at the end of the frame.
    /// </summary>
    public static void SafeDestroy(GameObject go)
    {
        if (go != null)
            UnityEngine.Object.Destroy(go);
    }

    /// <summary>
    /// Destroys the whole GameObject that owns the Transform, not just the component.
    /// </summary>
    public static void SafeDestroy(Transform go)
    {
        if (go != null)
            SafeDestroy(go.gameObject);
    }

    /// <summary>
    /// Collecting first releases unreachable managed references so that UnloadUnusedAssets can
    /// treat their assets as unused. The unload runs asynchronously and its AsyncOperation is
    /// ignored, so memory may not be freed when this returns.
    /// </summary>
    public static void ClearMemory()
    {
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public static GameObject LoadPrefab(string path)
    {
        return Singleton<HawkResource>.Instance.LoadPrefab(path);

    }

    /// <summary>
    /// LoadText and LoadXml differ only in the ext argument they pass to LoadTextFile.
    /// </summary>
    public static string LoadText(string path)
    {
        return LoadTextFile(path, ".txt");
    }

    public static string LoadXml(string path)
    {
        return LoadTextFile(path, ".xml");
    }
    public static string LoadTextFile(string path, string ext)
    {
        return Singleton<HawkResource>.Instance.LoadTextFile(path, ext);
    }

    /// <summary>
    /// Resolves a numeric string id to its text. Most lookups in this class that yield an id end up
    /// here.
    /// </summary>
    public static string LoadStringCsvFromDict(int id)
    {
        return Singleton<HawkResource>.Instance.LoadStringCsvFromDict(id);
    }
    public static Texture2D LoadTexture(string path)
    {
        return Singleton<HawkResource>.Instance.LoadTexture(path);
    }

    /// <summary>
    /// A missing key throws KeyNotFoundException, which is caught, and the id itself is returned as
    /// a fallback. For example, with an empty TextDic, "btn_ok" comes back as "btn_ok".
    /// </summary>
    public static string GetTextFromConfig(string id)
    {
        try
        {
            return TextDic[id];
        }
        catch (Exception e)
        {
            return id;
        }
    }
    //通过错误码查询相应的文字内容
    public static string FindErrorContentFromErrorType(MileZa.Net.LOCAL_ERROR_CODE error)
    {
        // Starts empty, so any code without a case, and EC_SEX_ERROR, returns the empty string.
        string errorContent = string.Empty;
        // The switch runs on the integer value of the code, and each case loads one string id.
        // Callers get text, never the code itself.
        switch ((int)error)
        {
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_UNKNOWN:
                errorContent = LoadStringCsvFromDict(1001);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Login_1:
                errorContent = LoadStringCsvFromDict(2005);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Login_2:
                errorContent = LoadStringCsvFromDict(2006);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_ImageIndex_ERROR:
                errorContent = LoadStringCsvFromDict(2012);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_NickName_ERROR:
                errorContent = LoadStringCsvFromDict(2013);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_SEX_ERROR:
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Phonenum_ERROR:
                errorContent = LoadStringCsvFromDict(2014);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_NORDETIABind_Have:
                errorContent = LoadStringCsvFromDict(1054);
                break;

            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_checkAndGetUserInfo_1:
                errorContent = LoadStringCsvFromDict(1060);
                break;
            // Some codes share a string id: registerUserInfo_1 and _2 both map to 2003, and
            // EC_Phonenum_ERROR and registerUserInfo_4 both map to 2014.
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_registerUserInfo_1:
                errorContent = LoadStringCsvFromDict(2003);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_registerUserInfo_2:
                errorContent = LoadStringCsvFromDict(2003);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_registerUserInfo_3:
                errorContent = LoadStringCsvFromDict(2004);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_registerUserInfo_4:
                errorContent = LoadStringCsvFromDict(2014);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_queryCoin_1:
                errorContent = LoadStringCsvFromDict(1014);
                break;

            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_drawCoin_1:
                errorContent = LoadStringCsvFromDict(2074);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_drawCoin_2:
                errorContent = LoadStringCsvFromDict(2059);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_drawCoin_3:
                errorContent = LoadStringCsvFromDict(2058);
                break;

            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_depositCoin_1:
                errorContent = LoadStringCsvFromDict(2075);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_depositCoin_2:
                errorContent = LoadStringCsvFromDict(2055);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_NoUser:
                errorContent = LoadStringCsvFromDict(1020);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_MachineUUID_IsNull:
                errorContent = LoadStringCsvFromDict(1021);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_GetUserInfo_Faild:
                errorContent = LoadStringCsvFromDict(1022);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Param_Cont_ERROR:
                errorContent = LoadStringCsvFromDict(1023);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Zhuohao_ERROR:
                errorContent = LoadStringCsvFromDict(1024);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Zuoweihao_ERROR:
                errorContent = LoadStringCsvFromDict(1025);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Scenetype_ERROR:
                errorContent = LoadStringCsvFromDict(1026);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Weapontype_ERROR:
                errorContent = LoadStringCsvFromDict(1027);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Userlevel_NotEnough:
                errorContent = LoadStringCsvFromDict(1028);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Paovalue_ERROR:
                errorContent = LoadStringCsvFromDict(1029);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Paodan_NO:
                errorContent = LoadStringCsvFromDict(1030);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Commoditytype_ERROR:
                errorContent = LoadStringCsvFromDict(1031);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Weaponforce_Level_ERROR:
                errorContent = LoadStringCsvFromDict(1032);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_UserNoWeapon_ERROR:
                errorContent = LoadStringCsvFromDict(1033);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Daojutype_ERROR:
                errorContent = LoadStringCsvFromDict(1034);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_MachineUUID_NotSame:
                errorContent = LoadStringCsvFromDict(1035);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_ZhuohaoZuoweihao_NotSame:
                errorContent = LoadStringCsvFromDict(1036);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Jinbi_NotEnough:
                errorContent = LoadStringCsvFromDict(1037);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Zuanshi_NotEnough:
                errorContent = LoadStringCsvFromDict(1038);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_AwardData_ERROR:
                errorContent = LoadStringCsvFromDict(1039);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Libao_NO:
                errorContent = LoadStringCsvFromDict(5609); 
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Have_Weapon:
                errorContent = LoadStringCsvFromDict(1041);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_MachineUUID_SAME:
                  errorContent = LoadStringCsvFromDict(1042); 
                  break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Paymoney_NOPay:
                errorContent = LoadStringCsvFromDict(1043);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Paymoney_DataError:
                errorContent = LoadStringCsvFromDict(1044);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_PC_JJHLOGIN_ERROR:
                errorContent = LoadStringCsvFromDict(1045);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_PC_NORDETIA_CLOSEBANK:
                errorContent = LoadStringCsvFromDict(1055);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_queryCharm_1:
                errorContent = LoadStringCsvFromDict(1047); 
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_ExchangeCharm_TooManyTimes:
                errorContent = LoadStringCsvFromDict(1048);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_ExchangeCharm_1:
                errorContent = LoadStringCsvFromDict(1049);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_ExchangeCharm_2:
                errorContent = LoadStringCsvFromDict(1050);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_ExchangeCharm_3:
                errorContent = LoadStringCsvFromDict(1051);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Pearl_NotEnough:
                errorContent = LoadStringCsvFromDict(1065);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Register_SMS_TimeOut:
                errorContent = LoadStringCsvFromDict(1056);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Register_Phone_Registered:
                errorContent = LoadStringCsvFromDict(1057);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Register_SMS_NumMax:
                errorContent = LoadStringCsvFromDict(1058);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Register_SMS_60S:
                errorContent = LoadStringCsvFromDict(1059);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Register_Fail_Try_Again:
                errorContent = LoadStringCsvFromDict(1061);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_Register_Often:
                errorContent = LoadStringCsvFromDict(1062);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_WiXin_Unauth:
                errorContent = LoadStringCsvFromDict(1063);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_WIN_ENOUGH:
                errorContent = LoadStringCsvFromDict(1064);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_NORDETIABind_NO:
                errorContent = LoadStringCsvFromDict(1066);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_ActScene_Closed:
                errorContent = LoadStringCsvFromDict(1067);
                break;
            case (int)MileZa.Net.LOCAL_ERROR_CODE.EC_ActScene_Closeing:
                errorContent = LoadStringCsvFromDict(1068);
                break;
            default:
                break;

        }

        return errorContent;
    }


    #region 与升级奖励相关
    /// <summary>
    /// Both upgrade-award helpers look up the row for the level on every call and read a single
    /// field from it.
    /// </summary>
    public static int FindTypeFormLevel(int level)
    {
        return Singleton<HawkResource>.Instance.LoadUpgradeAwardsCsvFromDict(level).type;
    }

    public static int GetReAwardNumberFromLevel(int level)
    {
        return Singleton<HawkResource>.Instance.LoadUpgradeAwardsCsvFromDict(level).ReAwardsNumber;
    }

    #endregion


    #region 与商品商城相关
    /// <summary>
    /// Works in two steps: HawkResource maps (bigType, smallType) to a string id, which
    /// LoadStringCsvFromDict then turns into the display name.
    /// </summary>
    public static string GetGoodsNameByType(int bigType, int smallType)
    {
        return LoadStringCsvFromDict(Singleton<HawkResource>.Instance.GetGoodsNameByType(bigType, smallType));
    }

    /// <summary>
    /// The Android and iOS count and price getters return the table integers as they are, with no
    /// conversion.
    /// </summary>
    public static int GetGoodsAndroidNumber(int bigType, int smallType)
    {
        return Singleton<HawkResource>.Instance.GetGoodsAndroidNumber(bigType, smallType);
    }

    public static int GetGoodsAndoridPrice(int bigType, int smallType)
    {
        return Singleton<HawkResource>.Instance.GetGoodsAndoridPrice(bigType, smallType);
    }

    public static int GetGoodsIosNumber(int bigType, int smallType)
    {
        return Singleton<HawkResource>.Instance.GetGoodsIosNumber(bigType, smallType);
    }

    public static int GetGoodsIosprice(int bigType, int smallType)
    {
        return Singleton<HawkResource>.Instance.GetGoodsIosprice(bigType, smallType);
    }

    public static string GetGoodsIconName(int bigType, int smallType)
    {
        return Singleton<HawkResource>.Instance.GetGoodsIconName(bigType, smallType);
    }


    public static int GetGoodsCountByType(int bigtype)
    {
        return Singleton<HawkResource>.Instance.GetCountOfType(bigtype);
    }


    /// <summary>
    /// Resolves the content string id to text and splits it on ';'. For example, "A;B" becomes
    /// ["A","B"], and an empty string becomes a one-element array [""].
    /// </summary>
    public static string[] GetGoodsContentName(int bigtype, int smalltype)
    {
        string strContent = LoadStringCsvFromDict(Singleton<HawkResource>.Instance.GetContentName(bigtype, smalltype));
        string[] str = strContent.Split(';');
        return str;
    }

    /// <summary>
    /// Same id-to-text-then-split path as GetGoodsContentName; the pieces stay strings, so any
    /// parsing is left to the caller.
    /// </summary>
    public static string[] GetGoodsContentAddNum(int bigtype, int smalltype)
    {
        string strContent = LoadStringCsvFromDict(Singleton<HawkResource>.Instance.GetContentAddNum(bigtype, smalltype));
        string[] str = strContent.Split(';');
        return str;
    }

    public static string GetGoodsNameUI(int bigtype, int smalltype)
    {
        return Singleton<HawkResource>.Instance.GetNameUiById(bigtype, smalltype);
    }

    #endregion

    #region 与公告相关
    //通过id查找公告
    public static InstructCsvStruct FindInstructFormId(int id)
    {
        // Notice rows and per-type id lists come directly from HawkResource.
        return Singleton<HawkResource>.Instance.LoadInstructCsvStructCsvFromDict(id);
    }

    //通过Type查找公告
    public static List<int> FindInstructFormType(InstructTypeE type)
    {
        return Singleton<HawkResource>.Instance.LoadInstructIdsByType(type);
    }

    #endregion


    #region UI相关
    // 生成代理节点物体
    public static GameObject AddChild(GameObject prefab, Transform parent)
    {
        // NGUITools.AddChild takes the parent first and the prefab second. The parent must be
        // non-null because .gameObject is read from it.
        return NGUITools.AddChild(parent.gameObject, prefab);
    }

    //查找节点名为subnode的物体的XX脚本
    public static T Get<T>(GameObject go, string subnode) where T : Component
    {
        // FindChild searches from the direct children and accepts '/'-separated paths such as
        // "a/b" for deeper nodes. Returns null when go, the node or the component is missing.
        if (go != null)
        {
            Transform sub = go.transform.FindChild(subnode);
            if (sub != null) return sub.GetComponent<T>();
        }
        return default(T);
    }

    /// <summary>
    /// Same lookup as the GameObject overload, starting from the component's transform.
    /// </summary>
    public static T Get<T>(Component go, string subnode) where T : Component
    {
        if (go != null)
        {
            Transform sub = go.transform.FindChild(subnode);
            if (sub != null) return sub.GetComponent<T>();
        }
        return default(T);
    }

    //查找相同Parent节点名为subnode的节点
    public static GameObject Peer(GameObject go, string subnode)
    {
        return Peer(go.transform, subnode);
    }

    /// <summary>
    /// Searches go.parent, so go must have a parent, otherwise this throws. It can return go itself
    /// if go's own name equals subnode.
    /// </summary>
    public static GameObject Peer(Transform go, string subnode)
    {
        Transform tf = go.parent.FindChild(subnode);
        if (tf == null) return null;
        return tf.gameObject;
    }

    //查找子节点为Subnode的节点
    public static GameObject Child(GameObject go, string subnode)
    {
        return Child(go.transform, subnode);
    }

    /// <summary>
    /// Returns null instead of throwing when no child matches; the same path syntax as Get applies.
    /// </summary>
    public static GameObject Child(Transform go, string subnode)
    {
        Transform tf = go.FindChild(subnode);
        if (tf == null) return null;
        return tf.gameObject;
    }

    //获取vector3
    public static Vector3 StrToVector3(string position, char c)
    {
        // For example, "1.5,2,3" split on ',' gives (1.5, 2, 3). Parts after the third are
        // ignored, and fewer than three parts throw IndexOutOfRangeException.
        string[] strArr = position.Split(c);

        float x = Float(strArr[0]);
        float y = Float(strArr[1]);
        float z = Float(strArr[2]);

        return new Vector3(x, y, z);
    }
    //保留两位小数
    public static float Float(object o)
    {
        // InvariantCulture makes '.' the decimal separator whatever the device locale is. The
        // value is rounded to two places (default to-even midpoint rule), so "1.256" gives 1.26.
        // Text that is not a number throws FormatException.
        return (float)Math.Round(System.Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture), 2);
    }

    //释放texture
    public static void UnloadTexture(GameObject go)
    {
        // Frees only the texture data behind the UITexture's material; the component and the
        // GameObject stay alive.
        if (go != null)
        {
            UITexture texture = go.GetComponent<UITexture>();
            if (texture != null)
            {
                Resources.UnloadAsset(texture.material.mainTexture);
            }
        }
    }

    public static void UnloadTexture(UITexture texture)
    {
        if (texture == null)
        {
            return;
        }
        Resources.UnloadAsset(texture.material.mainTexture);
    }

    public static string getNickName()
    {
        string strRandomNickName = string.Empty;
        string twoWord = Singleton<HawkResource>.Instance.LoadTextFile("Res/Tables/2zi", ".txt");
        // Splitting on the characters of NewLine together with RemoveEmptyEntries drops blank
        // lines. Each file must keep at least one non-empty line, because an empty list makes the
        // index below throw.
        string[] strTwoWord = twoWord.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        // Random.Range with ints excludes the maximum, so the index always falls within
        // 0..Length-1.
        int twoWordIndex = UnityEngine.Random.Range(0, strTwoWord.Length);

        //Random three name list
        string threeWord = Singleton<HawkResource>.Instance.LoadTextFile("Res/Tables/3zi", ".txt");
        string[] strThreeWord = threeWord.Split(System.Environment.NewLine.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        int strThreeWordIndex = UnityEngine.Random.Range(0, strThreeWord.Length);

        // The name is an entry from the 3zi list followed by an entry from the 2zi list.
        strRandomNickName = strThreeWord[strThreeWordIndex] + strTwoWord[twoWordIndex];

        return strRandomNickName;
    }
    #endregion


    #region 新奖品接口

    public static LotteryStruct GetRewardContByID(int id)
    {
        return Singleton<HawkResource>.Instance.GetRewardContByID(id);
    }

    public static string GetRewardContentByID(int id)
    {
        return Singleton<HawkResource>.Instance.GetRewardContentById(id);
    }

    #endregion


    #region 金额转色设置label及数字分开处理
    //根据金额设置Label颜色
    public static void SetLabelColorByNumber(UILabel label, long number)
    {
        // The conversion from long to decimal is exact, so the decimal overload handles both
        // cases.
        decimal realNumber = number;
        SetLabelColorByNumber(label, realNumber);
    }


    /// <summary>
    /// Negative amounts return early and leave the label untouched. Otherwise the amount picks a
    /// gradient pair by tier: below 100000, below 1000000, below 10000000, or larger. For example,
    /// 250000 gets the Top7/Buttom7 pair.
    /// </summary>
    public static void SetLabelColorByNumber(UILabel label, decimal number)
    {
        if (number < 0)
            return;
        if (!label.applyGradient)
        {
            label.applyGradient = true;
        }

        
        Color32 colorTop = Color.white;
        Color32 colorBottom = Color.white;
        if (number < 100000)
        {
            colorTop = Defines.UIColor.colDeepBack;
            colorBottom = Defines.UIColor.colLabelSetButtom6;
        }

        else if (number < 1000000)
        {
            colorTop = Defines.UIColor.colLabelSetTop7;
            colorBottom = Defines.UIColor.colLabelSetButtom7;
        }
        else if (number < 10000000)
        {
            colorTop = Defines.UIColor.colLabelSetTop8;
            colorBottom = Defines.UIColor.colLabelSetButtom8;
        }
        else
        {
            colorTop = Defines.UIColor.colLabelSetTop8;
            colorBottom = Defines.UIColor.colLabelSetButtom8;
        }

        // A white base colour keeps the gradient colours as they are set rather than tinted.
        label.color = Color.white;
        label.gradientTop = colorTop;
        label.gradientBottom = colorBottom;
        // Written as the plain number with no digit grouping; 1234567 shows as "1234567".
        label.text = number.ToString();
    }

    #endregion

    #region 炮台升级加成提示
    /// <summary>
    /// Each weapon helper asks HawkResource again for the id; nothing is cached here.
    /// </summary>
    public static WeaponInfoStruct GetWeaponInfoById(int id)
    {
        return Singleton<HawkResource>.Instance.GetWeaponInfo(id);
    }

    public static string GetWeaponNameById(int id)
    {
        return Singleton<HawkResource>.Instance.GetWeaponName(id);
    }
    
    public static string GetWeaponDescById(int id)
    {
        return Singleton<HawkResource>.Instance.GetWeaponDesc(id);
    }

    public static int GetWeaponPriceById(int id)
    {
        return Singleton<HawkResource>.Instance.GetWeaponPrice(id);
    }
    #endregion

    #region vip信息csv的读取

    /// <summary>
    /// Every VIP getter looks up the VIP row for the id again and returns one field from it.
    /// </summary>
    public static string GetVipName(int id)
    {
        return Singleton<HawkResource>.Instance.GetVipInfo(id).name;
    }

    public static string[] GetVipContent(int id)
    {
        // The content field is a string id; its text is split on ';' just as the goods contents
        // are.
        string strContent = LoadStringCsvFromDict(Singleton<HawkResource>.Instance.GetVipInfo(id).content);
        string[] str = strContent.Split(';');
        return str;
    }

    public static int GetVipPrice(int id)
    {
        return Singleton<HawkResource>.Instance.GetVipInfo(id).price;
    }

    public static string GetVipIconName(int id)
    {
        return Singleton<HawkResource>.Instance.GetVipInfo(id).iconName;
    }

    public static int GetVipYesOrNo(int id)
    {
        return Singleton<HawkResource>.Instance.GetVipInfo(id).yesorno;
    }

    public static int GetVipCout()
    {
        return Singleton<HawkResource>.Instance.GetVipCount();
    }

    #endregion

    #region Item合成道具相关

    /// <summary>
    /// True only for the two special battery types listed; every other value gives false.
    /// </summary>
    public static bool IsSpecialBattery(int batteryType)
    {
        if (batteryType == Defines.SpecialBatteryType.chaoneng || batteryType == Defines.SpecialBatteryType.zuantou)
            return true;
        else
            return false;
    }

    //特殊炮台(21超能炮,22钻头炮)对应的资源序号,排在普通炮台0~4之后
    public static int ChangeSpecialBatteryIndex(int batteryType)
    {
        // Any value other than chaoneng, including non-special types, gives 6, so call this only
        // after IsSpecialBattery has returned true.
        if (batteryType == Defines.SpecialBatteryType.chaoneng)
            return 5;
        else
            return 6;
    }

    public static bool IsCanShowItem(int id, string showPos)
    {
        // m_showPosition is a comma-separated list, and entries must equal showPos exactly.
        // Matching is case-sensitive and spaces are not trimmed. For example, "bag,shop" matches
        // "shop", but "bag, shop" does not.
        string[] infos = Singleton<HawkResource>.Instance.GetItemByID(id).m_showPosition.Split(',');

        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i] == showPos)
                return true;
        }

        return false; ;
    }

    public static bool IsBombProp(int propType)
    {
        // True only for the five bomb prop types listed.
        if (propType == Defines.PropType.bomb_putong || propType == Defines.PropType.bomb_baiyin || propType == Defines.PropType.bomb_huangjin || propType == Defines.PropType.bomb_zijin || propType == Defines.PropType.bomb_qicai)
            return true;
        else
            return false;
    }

    //初级小奖券合成数量
    public static int littleFishNum
    {
        // Fixed count returned on every read.
        get { return 6; }
    }

    //超级武器相关的（道具和炮台提升相关的）
    public static int GetSuperWeaponItemIDByID(int id)
    {
        // The super-weapon getters below work in two steps: the id is first mapped to an item id,
        // then that item's row supplies the field.
        return Singleton<HawkResource>.Instance.GetItemIDById(id);
    }

    public static string GetSuperNameByID(int id)
    {
        int itemID = GetSuperWeaponItemIDByID(id);
        return Singleton<HawkResource>.Instance.GetItemByID(itemID).m_strNameUI;
    }

    public static string GetSuperDescByID(int id)
    {
        int itemID = GetSuperWeaponItemIDByID(id);
        return Singleton<HawkResource>.Instance.GetItemByID(itemID).m_strDesc;
    }

    public static string GetSuperIconNameByID(int id)
    {
        int itemID = GetSuperWeaponItemIDByID(id);
        return Singleton<HawkResource>.Instance.GetItemByID(itemID).m_strBigIcon;
    }

    public static float GetSuperSellPriceByID(int id)
    {
        int itemID = GetSuperWeaponItemIDByID(id);

        // m_fSell is a float, so the sell price may be fractional.
        return Singleton<HawkResource>.Instance.GetItemByID(itemID).m_fSell;
    }

    public static string GetSuperChineseNameByID(int id)
    {
        int itemID = GetSuperWeaponItemIDByID(id);
        return Singleton<HawkResource>.Instance.GetItemByID(itemID).m_strItemName;
    }

    #endregion

    #region 快捷聊天相关

    public static string GetCommonExpressionsByID(int id)
    {
        // The quick-chat id is mapped to a string id, which is then resolved to text.
        return LoadStringCsvFromDict(Singleton<HawkResource>.Instance.GetCommonExpressionsIDByid(id));
    }

    #endregion

    #region 炮台专注度

    /// <summary>
    /// The focus helpers each load the row for the level on every call and read one field from it.
    /// </summary>
    public static int GetWeaponFocusReward(int level)
    {
        return Singleton<HawkResource>.Instance.LoadWeaponFocus(level).reward;
    }

    public static int GetWeaponFocusValue(int Level)
    {
        return Singleton<HawkResource>.Instance.LoadWeaponFocus(Level).value;
    }

    public static int GetWeaponFocusExp(int Level)
    {
        return Singleton<HawkResource>.Instance.LoadWeaponFocus(Level).exp;
    }

    public static int GetWeaponFocusAccelerate(int Level)
    {
        return Singleton<HawkResource>.Instance.LoadWeaponFocus(Level).accelerate;
    }

    public static int GetWeaponFocusCost(int Level)
    {
        return Singleton<HawkResource>.Instance.LoadWeaponFocus(Level).w88Cost;
    }

    #endregion
}
