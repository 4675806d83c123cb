/*
 * Result popup for a turntable draw, found by path under the UI root camera and added as a
 * component if it is missing. Show takes a message code and an optional reward id. It offers
 * Continue only when the user has at least TurntableUI.NeedPearlNum pearls, then fills in the
 * content text. The Reward string set by Show is read by the OK and Continue handlers, which play
 * a coin animation when the reward mentions coins, refresh TurntableUI, and hide the popup.
 * Continue also starts another draw first.
 */
using UnityEngine;

public class TurntableTipsDialog : UIBase
{
    private UILabel mTitle;
    private UILabel mContent;
    private GameObject mbtnClose;
    private GameObject mbtnok;
    private GameObject mbtnContinue;
    private float mOkX;                 // 确定按钮原来的位置

    private string Reward;
    private Transform mTrans;
    private static TurntableTipsDialog m_Instance;
    public Transform m_cahchedTransform
    {
        get
        {
            // The transform is cached on first access.
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }
    public static TurntableTipsDialog Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // GetComponent gives null if the script is not yet attached. In that case it is
                // added at runtime to the same object.
                m_Instance = (SceneMgr.Instance.UIRoot.transform.FindChild("Camera/TurntableUI/TurntableTipsDialog")).GetComponent<TurntableTipsDialog>();

                if (m_Instance == null)
                {
                    m_Instance = (SceneMgr.Instance.UIRoot.transform.FindChild("Camera/TurntableUI/TurntableTipsDialog")).gameObject.AddComponent<TurntableTipsDialog>();
                }
            }
            return m_Instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();
        mbtnClose = m_cahchedTransform.Find("Btn_close").gameObject;
        mbtnok = m_cahchedTransform.Find("Btn_ok").gameObject;
        mbtnContinue = m_cahchedTransform.Find("Btn_Continue").gameObject;
        // Saved so Show can return OK to its original x after moving it.
        mOkX = mbtnok.transform.localPosition.x;

        UIEventListener.Get(mbtnClose).onClick = onCloseBtClick;
        UIEventListener.Get(mbtnok).onClick = onOkBtClick;
        UIEventListener.Get(mbtnContinue).onClick = OnContinueBtClick;

        mContent = m_cahchedTransform.Find("content").GetComponent<UILabel>();
        mContent.text = Util.LoadStringCsvFromDict(4014);
    }

    /// <summary>
    /// 訊息0：體力足夠，1：體力不足獲得獎勵，2：體力不足
    /// </summary>
    /// <param name="arglist"></param>
    public void Show(params object[] arglist)
    {
        SetVisible(true);
        // Reward is cleared on each show so an old reward cannot trigger the coin animation. With
        // a null code the popup stays visible with its previous text and button layout.
        Reward = string.Empty;
        if (arglist[0] == null)
        {
            return;
        }
        // If there are not enough pearls for another draw, Continue is hidden and OK moves to a
        // fixed x. Otherwise both are restored.
        if(gameInfo.getInstance().UserSelf.PearlNum < TurntableUI.Instance.NeedPearlNum)
        {
            mbtnContinue.SetActive(false);
            mbtnok.transform.localPosition = new Vector3(-6f, mbtnok.transform.localPosition.y, mbtnok.transform.localPosition.z);
        }
        else
        {
            mbtnContinue.SetActive(true);
            mbtnok.transform.localPosition = new Vector3(mOkX, mbtnok.transform.localPosition.y, mbtnok.transform.localPosition.z);
        }
        // arglist[0] must be a boxed int, or the cast throws. Codes other than 0–2 leave the text
        // unchanged. For example, Show(1, 5) appends the reward text for id 5 to string 4014.
        if ((int)arglist[0] == 0)
        {
            mContent.text = Util.LoadStringCsvFromDict(1065);
        }
        else if ((int)arglist[0] == 1)
        {
            Reward = Singleton<HawkResource>.Instance.GetRewardContentById((int)arglist[1]);
            mContent.text = Util.LoadStringCsvFromDict(4014) + Reward;
        }
        else if ((int)arglist[0] == 2)
        {
            mContent.text = Util.LoadStringCsvFromDict(4012);
        }
    }

    private void OnContinueBtClick(GameObject go)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);

        // The next draw starts before the UI refreshes and the popup hides.
        TurntableUI.Instance.OnStartBtClick(go);
        // The coin animation plays only when the reward text contains the string loaded by id
        // 4614.
        if (Reward.Contains(Util.LoadStringCsvFromDict(4614)))//金币
        {
            Vector3 FromPos = TurntableUI.Instance.m_cahchedTransform.Find("Sprite_Gold").position;
            Vector3 Scale = new Vector3(-0.4f, 0.4f, 0.0f);
            TurntableUI.Instance.PlayCoinAnimation(FromPos, Scale);
        }
        TurntableUI.Instance.UpdateUi();
        SetVisible(false);
    }

    private void onOkBtClick(GameObject go)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);

        if (Reward.Contains(Util.LoadStringCsvFromDict(4614)))//金币
        {
            Vector3 FromPos = TurntableUI.Instance.m_cahchedTransform.Find("Sprite_Gold").position;
            Vector3 Scale = new Vector3(-0.4f, 0.4f, 0.0f);
            TurntableUI.Instance.PlayCoinAnimation(FromPos, Scale);
        }
        TurntableUI.Instance.UpdateUi();
        SetVisible(false);
    }

    private void onCloseBtClick(GameObject go)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);

        // Close skips the coin animation but still refreshes the turntable.
        TurntableUI.Instance.UpdateUi();
        SetVisible(false);
    }
}
