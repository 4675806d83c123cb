/*
 * Shows the daily login reward panel: today's and the next day's gold, both scaled by the VIP
 * multiplier, with a box icon chosen by amount. Claiming sends a request with the current award
 * id, then plays coin animations at once. The panel hides when a coin animation ends. The claim
 * button is disabled and the seal shown whenever the game data holds no pending login award.
 */
using UnityEngine;
using sg.gf.mina.Entity;

public class NewLoginAwardUI : UIBase
{
    /// <summary>
    /// Only the first three entries are filled, matching the index range 0 to 2 used in updateUI.
    /// </summary>
    private string[] m_RandomTips = new string[4];
    private string[] m_GuestRandomTips = new string[4];
    private System.Random rm = new System.Random();

    private UISprite m_spTopBox;
    private UILabel m_lbGoldNum;
    private GameObject m_objSeal;
    private UISprite m_spVip;
    private UILabel m_lbVipGoldNum;
    private UILabel m_lbTips;
    private UISprite m_spBottomBox;
    private UILabel m_lbBottomTips;

    private GameObject _coinTurnObj;
    private AudioSource _coinTurnSound;
    private UIButton m_uiBtGetBt;

    #region UIBase inherited

	public static NewLoginAwardUI m_Instance = null;
    /// <summary>
    /// Fetched from the UI manager's panel registry by name and cached after the first lookup.
    /// </summary>
    public static NewLoginAwardUI Instance
    {
        get
        {
            if (null == m_Instance)
            {
                m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("NewLoginAwardUI") as NewLoginAwardUI;
            }

            return m_Instance;
        }
    }

    private void InitNordetiaArray()
    {
        m_RandomTips[0] = Util.LoadStringCsvFromDict(1564);
        m_RandomTips[1] = Util.LoadStringCsvFromDict(1565);
        m_RandomTips[2] = Util.LoadStringCsvFromDict(1566);
    }

    private void InitGuestArray()
    {
    }

    protected override void V_Init()
    {
        base.V_Init();
        InitNordetiaArray();
        InitGuestArray();
        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.NewLoginAward;

        GameObject aObj = null;

        aObj = transform.FindChild("Button_Close").gameObject;
        UIEventListener.Get(aObj).onClick = onCloseBtClick;

        m_spTopBox = transform.FindChild("Sprite_TopBg/Sprite_Box").GetComponent<UISprite>();
        m_lbGoldNum = transform.FindChild("Sprite_TopBg/Label_Num").GetComponent<UILabel>();
        m_lbGoldNum.color = Defines.UIColor.colLightBack;

        m_objSeal = transform.FindChild("Sprite_Seal").gameObject;
        m_spVip = transform.FindChild("Sprite_VipTips/Sprite").GetComponent<UISprite>();
        m_lbVipGoldNum = transform.FindChild("Sprite_VipTips/Label").GetComponent<UILabel>();
        aObj = transform.FindChild("Sprite_VipTips").gameObject;
        aObj.SetActive(false);

        aObj = transform.FindChild("Button_Get").gameObject;
        UIEventListener.Get(aObj).onClick = onGetBtClick;
        // The Get button is placed at a fixed position here, whatever position the prefab gives
        // it.
        aObj.transform.localPosition = new Vector3(0, -50, 0);

        m_lbTips = transform.FindChild("Label_Tips").GetComponent<UILabel>();
        m_lbTips.color = Defines.UIColor.colLightBack;

        m_spBottomBox = transform.FindChild("Sprite_BottomBg/Sprite_Box").GetComponent<UISprite>();
        m_lbBottomTips = transform.FindChild("Sprite_BottomBg/Label").GetComponent<UILabel>();

        m_uiBtGetBt = transform.FindChild("Button_Get").GetComponent<UIButton>();

        // Hidden template for the coin animation; GetAwardMsgCallbackHandle clones it and turns
        // the clones on.
        _coinTurnObj = transform.FindChild("CoinTurn").gameObject;
        if (_coinTurnObj != null)
        {
            _coinTurnSound = _coinTurnObj.GetComponent<AudioSource>();
        }
        _coinTurnObj.SetActive(false);
    }

    protected override void V_Update()
    {
        base.V_Update();
    }
    #endregion

    #region Interface
    public void Show()
    {
        // Show can run before Start, so initialisation happens on first show if not done yet.
        if (!bInit)
        {
            V_Init();
        }

        updateUI();
        SetVisible(true);
    }

    public void Hide()
    {
        SetVisible(false);
    }
    #endregion

    #region 事件处理
    public void onCloseBtClick(GameObject obj) {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
        Hide();
    }
    public void onGetBtClick(GameObject obj) {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
        // Nothing is sent when no login award is pending.
        if (IsGetAwardOver()) return;

        MinaAward info = new MinaAward();
        info.awardid = gameInfo.getInstance().LoginAward.Id;
		// param1 carries the award's consecutive day count, with type fixed to 0.
		info.type = 0;
		info.param1 = gameInfo.getInstance().LoginAward.LastDays;

        MileZa.Net.NetMgr.GetSingletonPtr().SendGetAward(info);
        // The animation runs right after sending, without waiting for the server's answer.
        GetAwardMsgCallbackHandle();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }

    public void GetAwardMsgCallbackHandle()
    {
        // No coins appear if the panel has been closed.
        if (!this.gameObject.activeSelf)
            return;

        // These vectors are used as world positions for the tween end point and middle point, not
        // as scales. The end point's x gets ±0.1 jitter and the middle point's x and y get ±0.2.
        Vector3 coinMinScale = new Vector3(-0.9f, 0.9f, -0f);
        Vector3 coinMaxScale = new Vector3(-0.4f, 0.4f, -0f);
        GameObject obj = null;

        CoinTurnCsv coinTurnData = new CoinTurnCsv("csv_coinTurn");
        // The animation table is keyed by day count from 1, one more than the 0-based GLoginDays.
        int days = Global.Instance.GLoginDays + 1;

        int iAniCount = coinTurnData.GetAniCount(days);
        for (int i = 0; i < iAniCount; i++)
        {
            obj = Instantiate(_coinTurnObj) as GameObject;
            obj.SetActive(true);

            // Random.Range on integers excludes the upper bound, so each coin animates at 10 to 19
            // frames per second.
            obj.GetComponent<UISpriteAnimation>().framesPerSecond = Random.Range(10, 20);

            obj.transform.parent = _coinTurnObj.transform.parent;
            obj.transform.localScale = Vector3.one * Random.Range(0.8f, 1.0f);
            obj.transform.position = RandomPos(_coinTurnObj.transform.position, -0.2f, 0.2f,true,true,false);
            ShowCoinTurnTween(obj, RandomPos(coinMinScale, -0.1f, 0.1f,true,false,false), RandomPos(coinMaxScale, -0.2f, 0.2f, true,true,false));
        }

        if (_coinTurnSound)
        {
            // The sound is played through the sound manager; the template's AudioSource is only
            // checked for presence.
            MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.CoinTurnSound);
        }

        updateUI();
    }
    #endregion

    bool IsGetAwardOver()
    {
        bool bIsOver = (gameInfo.getInstance().LoginAward == null) ? true : false;
        return bIsOver;
    }

    void updateUI()
    {
        int dIndex = Global.Instance.GLoginDays;
        int vip = gameInfo.getInstance().UserSelf.VipLevel;
        // GLoginDays indexes the reward table from 0; on day index 6 the next reward wraps to
        // entry 0.
        int curAward = gameConfig.GameData.loginAward[dIndex];
        int nextAward = (dIndex == 6) ? gameConfig.GameData.loginAward[0] : gameConfig.GameData.loginAward[dIndex + 1];
        float scale = gameConfig.GameData.vipPromote[0, vip];
        // Convert.ToInt32 rounds to nearest, with halves going to the even number. For example
        // 1000 gold at scale 1.2 gives 1200.
        int curRealAward = System.Convert.ToInt32(curAward * scale);
        int nextRealAward = System.Convert.ToInt32(nextAward * scale);

        // Box tiers: up to 500 uses one icon, above 1200 another, and 501 to 1200 a third, so 1200
        // falls in the middle tier.
        if (curRealAward <= 500)
        {
            Singleton<AtlasMaster>.Instance.AssignSprite(m_spTopBox, "icon03",false);
        }
        else if (curRealAward > 1200)
        {
            Singleton<AtlasMaster>.Instance.AssignSprite(m_spTopBox, "icon04",false);
        }
        else
        {
            Singleton<AtlasMaster>.Instance.AssignSprite(m_spTopBox, "icon05",false);
        }

        if (nextRealAward <= 500)
        {
            Singleton<AtlasMaster>.Instance.AssignSprite(m_spBottomBox, "icon03",false);
        }
        else if (nextRealAward > 1200)
        {
            Singleton<AtlasMaster>.Instance.AssignSprite(m_spBottomBox, "icon04",false);
        }
        else
        {
            Singleton<AtlasMaster>.Instance.AssignSprite(m_spBottomBox, "icon05",false);
        }

        m_lbGoldNum.text = curRealAward.ToString() + Util.LoadStringCsvFromDict(1554);

        Singleton<AtlasMaster>.Instance.AssignSprite(m_spVip, "VIP" + vip,false);
        float scaleD = scale - 1;
        string strScaleFmt = Util.LoadStringCsvFromDict(1572);
        // A multiplier of 1 or less shows a fixed text. Otherwise the bonus is shown as a
        // percentage, so a scale of 1.5 shows 50 with the VIP level.
        if (scaleD <= 0)
        {
            m_lbVipGoldNum.text = Util.LoadStringCsvFromDict(4005);
        }
        else
        {
            m_lbVipGoldNum.text = string.Format(strScaleFmt, vip, System.Convert.ToInt32(scaleD * 100));
        }

        // Next(3) yields 0 to 2; bound users get the filled tip array and others get the guest
        // array.
        int randomIndex = rm.Next(3);
        if (gameInfo.getInstance().UserIsBind == 1)
        {
            m_lbTips.text = m_RandomTips[randomIndex];
        }
        else
        {
            m_lbTips.text = m_GuestRandomTips[randomIndex];
        }

        string strNextFmt = Util.LoadStringCsvFromDict(1573);
        m_lbBottomTips.text = string.Format(strNextFmt, nextRealAward);
        if (IsGetAwardOver())
        {
            m_uiBtGetBt.isEnabled = false;
            m_objSeal.SetActive(true);
        }
        else
        {
            m_uiBtGetBt.isEnabled = true;
            m_objSeal.SetActive(false);
        }
    }



    private void ShowCoinTurnTween(GameObject coinObj, Vector3 destPos, Vector3 middlePos)
    {

        // Each coin moves linearly over 1 second from its spawn point through the middle point to
        // the end point, then calls CoinTweenEnd on this panel with the coin as argument.
        iTween.MoveTo(coinObj, iTween.Hash("position", destPos,
            "time", 1f, "path", new Vector3[] { coinObj.transform.position, middlePos, destPos }, "easetype", iTween.EaseType.linear,
            "oncomplete", "CoinTweenEnd", "oncompletetarget", gameObject, "oncompleteparams", coinObj));
    }

    void CoinTweenEnd(GameObject coinObj)
    {
        coinObj.SetActive(false);
        DestroyImmediate(coinObj);

        // Every coin calls this. All tweens last the same time, so the panel hides when the first
        // one finishes, and later calls hide it again.
        Hide();
    }

    /// <summary>
    /// Adds an independent random offset between rMin and rMax to each axis whose flag is set and
    /// leaves the other axes unchanged.
    /// </summary>
    private Vector3 RandomPos(Vector3 oldPos, float rMin, float rMax, bool isRandomX = true, bool isRandomY = true, bool isRandomZ = false)
    {
        return new Vector3(isRandomX ? (oldPos.x + Random.Range(rMin, rMax)) : oldPos.x,
            isRandomY ? (oldPos.y + Random.Range(rMin, rMax)) : oldPos.y,
            isRandomZ ? (oldPos.z + Random.Range(rMin, rMax)) : oldPos.z);
    }


}
