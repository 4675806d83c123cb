/*
 * Shows the local player's avatar, game ID, level and coin count, and sends avatar and add-button
 * clicks on to the modify and shop panels. The instance is found or attached under the UI root and
 * cached in a static field. Start, Show and InfoModifyCallback refresh through updateInfo, which
 * reads fresh values from gameInfo each time.
 */
using UnityEngine;
using System.Text;

public class PersonalInfoUI : UIBase
{
    private UISprite m_spVip;
    private UISprite m_spHead;
    private UILabel m_lbID;
    private UILabel m_lbLv;
    private UILabel m_lbGold;
    private UILabel m_lbDiamond;

    /// <summary>
    /// Filled by the Instance getter; updateInfo skips its refresh while this is still null.
    /// </summary>
    public static PersonalInfoUI m_Instance = null;
    public static PersonalInfoUI Instance
    {
        get
        {
            // If the object at the fixed path has no PersonalInfoUI yet, one is added and then
            // fetched again so the cache holds it.
            if (m_Instance == null)
            {
                m_Instance = SceneMgr.Instance.UIRoot.transform.FindChild("Camera/PersonalInfoUI").GetComponent<PersonalInfoUI>();
                if (m_Instance == null)
                {
                    SceneMgr.Instance.UIRoot.transform.FindChild("Camera/PersonalInfoUI").gameObject.AddComponent<PersonalInfoUI>();
                    m_Instance = SceneMgr.Instance.UIRoot.transform.FindChild("Camera/PersonalInfoUI").GetComponent<PersonalInfoUI>();
                }
            }
            return m_Instance;
        }
    }

    protected override void V_Init()
    {
        base.V_Init();

        this.transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.PersonalInfo;

        GameObject obj = null;

        m_spVip = this.transform.FindChild("Sprite_NameBg/Sprite_Vip").GetComponent<UISprite>();
        // The VIP badge, the gold add button and the whole diamond group are hidden, so only
        // avatar, ID, level and gold stay visible.
        m_spVip.gameObject.SetActive(false);

        m_spHead = this.transform.FindChild("Sprite_NameBg/Sprite_Head").GetComponent<UISprite>();
        UIEventListener.Get(m_spHead.gameObject).onClick = onModifyBtClick;

        m_lbID = this.transform.FindChild("Sprite_IDBg/Label").GetComponent<UILabel>();

        m_lbLv = this.transform.FindChild("Sprite_LvBg/Label").GetComponent<UILabel>();

        m_lbGold = this.transform.FindChild("Sprite_GoldBg/Label").GetComponent<UILabel>();
        obj = this.transform.FindChild("Sprite_GoldBg/ButtonAdd").gameObject;
        UIEventListener.Get(obj).onClick = onGoldAddClick;
        obj.SetActive(false);

        m_lbDiamond = this.transform.FindChild("Sprite_DiamondBg/Label").GetComponent<UILabel>();
        obj = this.transform.FindChild("Sprite_DiamondBg/ButtonAdd").gameObject;
        UIEventListener.Get(obj).onClick = onDiamondAddClick;

        obj = this.transform.FindChild("Sprite_DiamondBg").gameObject;
        obj.SetActive(false);
    }

    void Start()
    {
        // V_Init runs only while the base bInit flag is false, so the widget references exist
        // before updateInfo reads them.
        if (!bInit)
        {
            V_Init();
        }

        updateInfo();
    }

    public void Show()
    {
        SetVisible(true);

        updateInfo();
    }

    public void updateInfo()
    {
        if (m_Instance == null)
        {
            return;
        }

        int viplevel = gameInfo.getInstance().UserSelf.VipLevel;

        // The sprite name is avatar plus the Avator value, e.g. an Avator of 3 gives avatar3.
        StringBuilder tmpSB = new StringBuilder("avatar");
        tmpSB.Append(gameInfo.getInstance().UserSelf.Avator);
        Singleton<AtlasMaster>.Instance.AssignSprite(m_spHead, tmpSB.ToString(), false);

        m_lbID.text = gameInfo.getInstance().NORDETIAGameId.ToString();


        // A stored Level of 0 displays as 1.
        int tmpLv = gameInfo.getInstance().UserSelf.Level + 1;
        // Clearing Length lets the avatar-name builder be reused for the level text.
        tmpSB.Length = 0;
        tmpSB.Append(tmpLv.ToString());
        m_lbLv.text = tmpSB.ToString();

        Util.SetLabelColorByNumber(m_lbGold, gameInfo.getInstance().UserSelf.CoinCount);
    }

    #region 回调
    void onModifyBtClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        UserInfoModifyUI.Instance.Show();
    }

    void onGoldAddClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        Panel_Shop.Instance.Show(emShopTab.em_Shop_Coin);
    }

    void onDiamondAddClick(GameObject obj)
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1f);
        Panel_Shop.Instance.Show(emShopTab.em_Shop_Diamond);
    }
    #endregion

    public void InfoModifyCallback()
    {
        // Skips the refresh while inactive; Show refreshes anyway when the panel opens again.
        if (gameObject.activeSelf == false)
        {
            return;
        }
        updateInfo();
    }
}
