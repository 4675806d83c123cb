/*
 * Runs the eight-slot prize wheel. Show asks the server for the slot prizes ("0"), which arrive in
 * OnAllItem. A spin checks pearls locally, sets m_bRolling and sends "1". OnSelectItem then stores
 * the won ID and starts RollToItem, which steps the highlight round the slots, slows over the last
 * lap, clears the rolling state and opens the result dialog. m_iSelectID lets OnEnable restart a
 * roll that was cut off. PlayCoinAnimation is separate: it flies clones of a hidden coin template
 * and destroys each one when its tween ends.
 */
using System;
using System.Collections;
using UnityEngine;
using MileZa.Net;

// 转盘抽奖界面：8个奖品格子由服务器下发；每次抽奖消耗珍珠，服务器返回中奖ID后转盘转动，停在该格子并弹出结果
public class TurntableUI : UIBase
{
    private const int ItemCount = 8;        // 奖品格子数
    private const int RollRounds = 3;       // 停下前至少转的圈数
    private const int CoinAniCount = 10;    // 飞金币的个数

    // c43 请求类型
    private const string TurntableAllItem = "0";   // 取8个格子的奖品（回复 SelectAllID）
    private const string TurntableSelect = "1";    // 抽奖（回复 SelectID）

    // 每次抽奖消耗的珍珠数
    public int NeedPearlNum = 10;

    private static TurntableUI m_Instance;
    public static TurntableUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("TurntableUI") as TurntableUI;
            }
            return m_Instance;
        }
    }

    private Transform mTrans;
    public Transform m_cahchedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    private UILabel m_lbPearl;
    private GameObject m_objCoinTurn;
    private UISprite[] m_spItemIcon = new UISprite[ItemCount];
    private UISprite[] m_spItemText = new UISprite[ItemCount];
    private GameObject[] m_objItemSelect = new GameObject[ItemCount];

    /// <summary>
    /// Filled only by OnAllItem; until then every slot holds 0, and UpdateUi looks up ID 0 for
    /// each.
    /// </summary>
    private int[] m_arrItemID = new int[ItemCount];     // 各格子的奖品ID
    private int m_iCurIndex;                            // 当前高亮的格子
    private bool m_bRolling;                            // 是否在抽奖中
    private int m_iSelectID = -1;                       // 抽中的奖品ID，转盘停下前有效

    protected override void V_Init()
    {
        base.V_Init();

        UIEventListener.Get(Util.Child(m_cahchedTransform, "Btn_close")).onClick = OnCloseBtClick;
        UIEventListener.Get(Util.Child(m_cahchedTransform, "Btn_start")).onClick = OnStartBtClick;

        m_lbPearl = Util.Get<UILabel>(m_cahchedTransform, "Label_Pearl");

        m_objCoinTurn = Util.Child(m_cahchedTransform, "CoinTurn");
        m_objCoinTurn.SetActive(false);

        for (int i = 0; i < ItemCount; i++)
        {
            Transform item = m_cahchedTransform.Find("Items/Item" + (i + 1));
            m_spItemIcon[i] = Util.Get<UISprite>(item, "Sprite_Icon");
            m_spItemText[i] = Util.Get<UISprite>(item, "Sprite_Text");
            m_objItemSelect[i] = Util.Child(item, "Sprite_Select");
            // m_iCurIndex is 0 here, so only Item1 starts highlighted.
            m_objItemSelect[i].SetActive(i == m_iCurIndex);
        }
    }

    public void Show()
    {
        SetVisible(true);
        MonoSingleton<soundManager>.Instance.PlayTurntableSound();
        // UpdateUi runs at once with the IDs held so far; OnAllItem redraws when the reply
        // arrives.
        NetMgr.GetSingletonPtr().SendGetTurntableID(TurntableAllItem);
        UpdateUi();
    }

    // 开始抽奖（也是结果框“继续抽奖”）
    public void OnStartBtClick(GameObject go)
    {
        if (m_bRolling)
        {
            return;
        }
        if (gameInfo.getInstance().UserSelf.PearlNum < NeedPearlNum)
        {
            TurntableTipsDialog.Instance.Show(2);
            return;
        }

        // Set before the request so further clicks are ignored until RollToItem finishes.
        m_bRolling = true;
        NetMgr.GetSingletonPtr().SendGetTurntableID(TurntableSelect);
    }

    // 服务器下发8个格子的奖品
    public void OnAllItem(MsgEntityTurntableAll info)
    {
        // item1 to item8 map to Items/Item1 to Items/Item8, slot indexes 0 to 7.
        m_arrItemID = new int[] { info.item1, info.item2, info.item3, info.item4, info.item5, info.item6, info.item7, info.item8 };
        UpdateUi();
    }

    // 服务器返回中奖的奖品ID：转到该格子停下
    public void OnSelectItem(MsgEntityTurntable info)
    {
        m_iSelectID = info.SelectID;
        int target = Array.IndexOf(m_arrItemID, info.SelectID);
        StartCoroutine(RollToItem(target, info.SelectID));
    }

    // 转动中关闭界面会停掉转动：再打开时接着转到中奖的格子
    void OnEnable()
    {
        // Deactivating the GameObject stops its coroutines. When it is active again, a roll whose
        // result is still pending restarts here from the current highlight, again with three full
        // rounds.
        if (m_iSelectID != -1)
        {
            StartCoroutine(RollToItem(Array.IndexOf(m_arrItemID, m_iSelectID), m_iSelectID));
        }
    }

    IEnumerator RollToItem(int target, int selectID)
    {
        // The added ItemCount keeps the remainder non-negative. From slot 5 to slot 2 this gives
        // 24 + (2 - 5 + 8) % 8 = 29 steps, ending on (5 + 29) % 8 = 2.
        int steps = RollRounds * ItemCount + (target - m_iCurIndex + ItemCount) % ItemCount;
        float delay = 0.05f;
        for (int i = 0; i < steps; i++)
        {
            m_objItemSelect[m_iCurIndex].SetActive(false);
            m_iCurIndex = (m_iCurIndex + 1) % ItemCount;
            m_objItemSelect[m_iCurIndex].SetActive(true);

            // 最后一圈逐格减速
            if (steps - i <= ItemCount)
            {
                delay += 0.05f;
            }
            yield return new WaitForSeconds(delay);
        }

        // Cleared before the dialog so OnEnable will not roll again; UpdateUi then refreshes the
        // pearl count.
        m_bRolling = false;
        m_iSelectID = -1;
        UpdateUi();
        TurntableTipsDialog.Instance.Show(1, selectID);
    }

    // 刷新珍珠数和各格子的奖品
    public void UpdateUi()
    {
        m_lbPearl.text = gameInfo.getInstance().UserSelf.PearlNum.ToString();
        for (int i = 0; i < ItemCount; i++)
        {
            LotteryStruct lottery = Util.GetRewardContByID(m_arrItemID[i]);
            AtlasMaster.Instance.AssignSprite(m_spItemIcon[i], lottery.SpriteName);
            AtlasMaster.Instance.AssignSprite(m_spItemText[i], lottery.textsprite);
        }
    }

    // 金币从 fromPos 经 middlePos 飞向左上角的金币栏
    public void PlayCoinAnimation(Vector3 fromPos, Vector3 middlePos)
    {
        Vector3 destPos = new Vector3(-0.9f, 0.9f, 0f);
        // Each coin starts 0.05 s after the one before and flies for 1 s along fromPos, middlePos,
        // destPos, so all ten finish by 1.45 s. destPos is in world coordinates.
        for (int i = 0; i < CoinAniCount; i++)
        {
            GameObject coin = Instantiate(m_objCoinTurn) as GameObject;
            coin.SetActive(true);
            coin.transform.parent = m_objCoinTurn.transform.parent;
            coin.transform.localScale = Vector3.one;
            coin.transform.position = fromPos;

            iTween.MoveTo(coin, iTween.Hash("position", destPos,
                "time", 1f, "delay", 0.05f * i, "path", new Vector3[] { fromPos, middlePos, destPos }, "easetype", iTween.EaseType.linear,
                "oncomplete", "CoinTweenEnd", "oncompletetarget", gameObject, "oncompleteparams", coin));
        }
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.CoinTurnSound);
    }

    /// <summary>
    /// iTween calls this by name through oncomplete, passing the coin, so the name must match that
    /// string.
    /// </summary>
    void CoinTweenEnd(GameObject coin)
    {
        Destroy(coin);
    }

    private void OnCloseBtClick(GameObject go)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
        // Stops the looping sound that Show started.
        MonoSingleton<soundManager>.Instance.StopTurntableSound();
        SetVisible(false);
    }
}
