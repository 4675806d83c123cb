/*
 * Global is a MonoBehaviour singleton on the persistent "Global" object that holds session-wide
 * state: token, money type, scene states, UI tag thresholds and the stop-fire flag. Instance finds
 * or creates that object. Init runs the CSV preload and atlas setup once, and Update drives
 * ExchangeDataMgr every frame. Reset clears the token and the data-manager singletons, and
 * ReloadGame calls Reset before loading the load scene. Other helpers cover UI/world coordinate
 * mapping, time formatting, random notices and IDs, and SDK callbacks that are passed straight to
 * SDKManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using LitJson;

public class Global : MonoBehaviour
{
    #region 成员变量
    public enum emUIIcon
    {
        turnTable,
        player,
        prop,
        bomb
    }

    /// <summary>
    /// Reset puts this back to em_Type_None.
    /// </summary>
    public emFishTexType g_emType = emFishTexType.em_Type_None;
    private bool g_bStopFire = false;
    bool m_bInit = false;
    private int g_iLoginDays;//登陆天数

    /// <summary>
    /// Five scene-state slots filled by SetSceneState; reads outside this range return 0.
    /// </summary>
    private int[] g_iSceneState = new int[5];

    /// <summary>
    /// These client values are compared against the tags set through IOSUITAG and ANDROIDUITAG to
    /// decide IOSUISHOW and ANDROIDUISHOW.
    /// </summary>
    private int g_iIosUiTagClient = 39;
    private int g_iAndroidUiTagClient = 1;
    private int g_iIosUiTag = 1;
    private int g_iAndroidUiTag = 1;
    private string m_strMoneyType = "MYR";
    
    string m_gToken = string.Empty;
    bool m_bEnglish = true;
    /// <summary>
    /// Four entries, matching the 0–3 range getNotice draws from.
    /// </summary>
    string[] m_strEnNotice = 
    {
        "Click on the left menu to purchase new weapon and upgrades!"
        ,"You can check your gold coin balance in the Bank option!"
        ,"Upgrading of weapon can increase your chance of capturing bigger fish!"
        ,"Use the Lock On feature, to lock on to fish with bigger winnings!"
    };
    bool m_bPlayCNEffect;
    #endregion

    #region 辅助功能

    /// <summary>
    /// Copies only the overlapping prefix: an incoming array of 3 fills slots 0–2 and leaves 3–4 as
    /// they were, while one of 7 copies only its first 5. sceneryLoops is refreshed only if some
    /// copied value changed and the game is on the middle UI.
    /// </summary>
    public void SetSceneState(ref int[] iState)
    {
        int iSelfCount = g_iSceneState.Length;
        int iOtherCount = iState.Length;
        int iCount = iSelfCount > iOtherCount ? iOtherCount : iSelfCount;
        bool bNew = false;

        for (int i = 0; i < iCount; ++i)
        {
            // Once bNew is set it stays set, but the loop still copies the remaining values.
            if (!bNew && g_iSceneState[i] != iState[i])
            {
                bNew = true;
            }

            g_iSceneState[i] = iState[i];
        }

        if (bNew && gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
        {
            MonoSingleton<sceneryLoops>.Instance.UpdateSceneState();
        }
    }

    public int GetSceneState(int iIdx)
    {
        // An out-of-range index returns 0, so callers cannot tell it apart from a stored 0.
        if (iIdx < 0 || iIdx >= g_iSceneState.Length)
            return 0;
        return g_iSceneState[iIdx];
    }

    public bool IsStopFire
    {
        get { return g_bStopFire; }
        set { g_bStopFire = value; }
    }
    #endregion

    #region UNITY 方法
    /// <summary>
    /// 全局实例
    /// </summary>
    private static Global _instance = null;
    /// <summary>
    /// Lazy lookup of the object named "Global". If none exists, one is created with this component
    /// and kept across scene loads. If one exists, its Global component is used as is and is not
    /// marked DontDestroyOnLoad here.
    /// </summary>
    public static Global Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find("Global");
                if (go == null)
                {
                    go = new GameObject("Global");
                    _instance = go.AddComponent<Global>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
                else
                {
                    _instance = go.GetComponent<Global>();
                }
            }
            return _instance;
        }
    }

    void Start()
    {

    }

    void Update()
    {
        if (Singleton<ExchangeDataMgr>.Instance != null)
        {
            Singleton<ExchangeDataMgr>.Instance.Update();
        }
    }

    /// <summary>
    /// m_bInit is never cleared, not even by Reset, so later calls do nothing. CSV preload runs
    /// before atlas setup.
    /// </summary>
    public void Init()
    {
        if (m_bInit)
            return;

        m_bInit = true;

        Singleton<CSVLoadMgr>.Instance.PreCsvLoad();
        Singleton<AtlasMaster>.Instance.Init();
    }


    public void DestroyObj(string objName)
    {
        GameObject obj = GameObject.Find(objName);
        Util.SafeDestroy(obj);
    }

    /// <summary>
    /// This only runs when started with StartCoroutine; it deactivates obj after fSec seconds.
    /// </summary>
    public IEnumerator DelayDeactiveObj(GameObject obj, float fSec)
    {
        yield return new WaitForSeconds(fSec);
        obj.SetActive(false);
    }

    public int GLoginDays
    {
        get { return g_iLoginDays; }
        set { g_iLoginDays = value; }
    }

    /// <summary>
    /// The getter writes 15 into the field on every call, so its initial 0 is never returned.
    /// </summary>
    public static float LoadingTipOutTime
    {
        get
        {
            _loadingTipOutTime = 15f;
            return _loadingTipOutTime;
        }
    }
    private static float _loadingTipOutTime = 0;

    /// <summary>
    /// 获取UI对像在世界坐标系统的位置
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Vector3 GetUIToWorldPos(GameObject obj)
    {
        // Maps through viewport coordinates: from the current UI camera's viewport to the main
        // camera's world space, keeping the viewport z as the depth.
        Vector3 pos = UICamera.currentCamera.WorldToViewportPoint(obj.transform.position);
        pos = Camera.main.ViewportToWorldPoint(pos);
        return pos;
    }

    /// <summary>
    /// 获取世界对象在UI坐标系统的位置
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static Vector3 GetWorldToUIPos(GameObject obj)
    {
        Vector3 pos = Camera.main.WorldToViewportPoint(obj.transform.position);
        pos.z = 0;
        // With z zeroed, the point lies at the UI camera's own depth rather than at the world
        // object's distance.
        pos = UICamera.currentCamera.ViewportToWorldPoint(pos);
        return pos;
    }
    #endregion

    //验证字符串
    /// <param name="strValidate">需要验证的字符串，不用分词、分段，自动完成每个字符串的验证</param>
    /// <param name="str">参数中是否包含需要验证的字符串</param>
    /// <returns>返回str中包含的第一个验证字符串，没有则返回空字符串</returns>
    public string ValidateString(string str, string[] strValidate)
    {
        // Returns the first match in array order, not the earliest position in str. For str "abc"
        // and {"c","a"}, the result is "c".
        int lenValidate = strValidate.Length;
        if (lenValidate == 0)
        {
            return string.Empty;
        }
        else
        {
            // 提取每一个数据 开始验证
            for (int k = 0; k < lenValidate; k++)
            {
                int index = str.IndexOf(strValidate[k]);
                if (index != -1)
                    return strValidate[k];
            }
        }

        return string.Empty;
    }

    public void ReloadGame()
    {
        // Reset runs first so the reloaded scene starts with no token and no cached manager data.
        Reset();
        SceneMgr.Instance.EnterToLoadSceneAsync();
        }

    public void Reset()
    {
        TOKEN = string.Empty;

        // Each manager is reset only if its singleton instance exists.
        if (Singleton<BankDataMgr>.Instance != null)
        {
            Singleton<BankDataMgr>.Instance.Reset();
        }
        if (Singleton<ExchangeDataMgr>.Instance != null)
        {
            Singleton<ExchangeDataMgr>.Instance.Reset();
        }
        if (Singleton<MailDataMgr>.Instance != null)
        {
            Singleton<MailDataMgr>.Instance.Reset();
        }
        if (Singleton<ItemDataMgr>.Instance != null)
        {
            Singleton<ItemDataMgr>.Instance.Reset();
        }
        if (Singleton<ShopDataMgr>.Instance != null)
        {
            Singleton<ShopDataMgr>.Instance.Reset();
        }
        if (Singleton<RankDataMgr>.Instance != null)
        {
            Singleton<RankDataMgr>.Instance.Reset();
        }
        if (Singleton<ShopDataMgr>.Instance != null)
        {
            Singleton<ShopDataMgr>.Instance.Reset();
        }
        if (Singleton<SDKManager>.Instance != null)
        {
            Singleton<SDKManager>.Instance.Reset();
        }

        // Only the fish texture type and the stop-fire flag are restored here. Init state, scene
        // states, login days and money type are kept.
        g_emType = emFishTexType.em_Type_None;
        g_bStopFire = false;
    }

    public int IOSUITAG
    {
        set { g_iIosUiTag = value; }
    }

    public int ANDROIDUITAG
    {
        set { g_iAndroidUiTag = value; }
    }

    public bool IOSUISHOW
    {
        // True only when the client value is strictly lower. With the defaults, 39 < 1 is false,
        // and Android turns true only once ANDROIDUITAG is set to 2 or more.
        get { return g_iIosUiTagClient < g_iIosUiTag; }
    }

    public bool ANDROIDUISHOW
    {
        get { return g_iAndroidUiTagClient < g_iAndroidUiTag; }
    }

    #region 协成
    /// <summary>
    /// Unity looks up the coroutine method by name on this component, for example "waitNextHeart".
    /// Stopping by name affects only coroutines that were started by name.
    /// </summary>
    public void StartCoroutineByName(string strName)
    {
        StartCoroutine(strName);
    }

    public void StopCoroutineByName(string strName)
    {
        StopCoroutine(strName);
    }

    /// <summary>
    /// Shows the network tip after 10 seconds unless it is stopped by name first.
    /// </summary>
    IEnumerator waitNextHeart()
    {
        yield return new WaitForSeconds(10);
        NetStateTips.Instance.Show();
    }
    #endregion

    /// <summary>
    /// Hours are not padded and are not wrapped at 24. For example, 3725 gives "1:02:05" and 90000
    /// gives "25:00:00".
    /// </summary>
    public string getTimeFormat(int seconds)
    {
        int d = seconds / 3600;//小时
        int f = seconds % 3600 / 60;//得到剩余的秒除以60,分钟
        int m = seconds % 3600 % 60;
        string fStr = f >= 10 ? f + string.Empty : "0" + f;
        string mStr = m >= 10 ? m + string.Empty : "0" + m;
        String time = d + ":" + fStr + ":" + mStr;
        return time;
    }

    public string MONEYTYPE
    {
        get { return m_strMoneyType; }
        set { m_strMoneyType = value; }
    }

    public string TOKEN
    {
        get { return m_gToken; }
        set { m_gToken = value; }
    }

    /// <summary>
    /// Starts true and has no setter.
    /// </summary>
    public bool isENGLISH
    {
        get { return m_bEnglish; }
    }

    public bool isPlayCNEffect
    {
        get { return m_bPlayCNEffect; }
    }

    public string getNotice()
    {
        // Unity's integer Range excludes the maximum, so this yields 0–3 and stays inside the four
        // notices.
        int rand = UnityEngine.Random.Range(0, 4);
        return m_strEnNotice[rand];
    }

    #region callback方法
    /// <summary>
    /// Each callback passes its arguments unchanged to the SDKManager singleton.
    /// </summary>
    public void DoSDKInitCallback(string strParam)
    {
        Singleton<SDKManager>.Instance.DoSDKInitCallback(strParam);
    }

    public void DoSDKLoginCallback(string strParam)
    {
        Singleton<SDKManager>.Instance.DoSDKLoginCallback(strParam);
    }

    public void DoGetUserInfoCallback(int reqID, cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, System.Collections.Hashtable result)
    {
        Singleton<SDKManager>.Instance.DoGetUserInfoCallback(reqID, state, type, result);
    }

    public void DoSDKSwitchAccountCallback(string strParam)
    {
        Singleton<SDKManager>.Instance.DoSDKSwitchAccountCallback(strParam);
    }

    public void DoSDKPayCallback(string strParam)
    {
        Singleton<SDKManager>.Instance.DoSDKPayCallback(strParam);
    }

    public void DoSDKQuitCallback(string strParam)
    {
        Singleton<SDKManager>.Instance.DoSDKQuitCallback(strParam);
    }

    public void DoSDKLogoutCallback(string strParam)
    {
        Singleton<SDKManager>.Instance.DoSDKLogoutCallback(strParam);
	}


	/// <summary>
	/// A single shared static instance, so repeated calls do not create and reseed a new generator
	/// each time.
	/// </summary>
	static System.Random mRandom = new System.Random ();
	//获取时间随机数  时间 + 4位随机数
	public string GetRandomIDByTime(){
		// The 17-digit timestamp down to milliseconds is followed by Next(1000, 9999), which gives
		// 1000–9998. The ID is therefore 21 characters, and two calls in the same millisecond
		// differ only in the random part.
		string mTime = DateTime.Now.ToString ("yyyyMMddHHmmssfff");
		string mRandomStr = mRandom.Next (1000, 9999).ToString ();

		return mTime + mRandomStr;
	}
	#endregion

}
