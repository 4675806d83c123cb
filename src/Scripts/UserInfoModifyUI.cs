/*
 * Lets the player edit their nickname, phone and sex, and pick an avatar, then sends each change
 * to the server and waits for a reply. UserInfoModifyUI switches between two sub-panels: the info
 * form and an avatar grid. The grid is built once in V_Init from a template row, with a
 * HeadImgInfo on each cell. The cells and the panel share m_preSelectImg: clicking a cell resets
 * the previous cell and records itself, and the confirm button reads its index. Both requests show
 * a loading overlay that InfoModifyCallback or errorCodeHandle closes.
 */
using UnityEngine;
using System.Text;
using System.Collections;

public class HeadImgInfo : UIBase
{
    UISprite m_spHead;

    GameObject m_objUseImg;
    GameObject m_objSelect;

    int m_iIdx;

    UserInfoModifyUI m_parent;

    /// <summary>
    /// Binds a cell to avatar index iIdx. The click target is the SpriteBg child, and the icon
    /// sprite is named avatar plus the index, so index 4 gives avatar4. Both markers start hidden,
    /// and the in-use marker turns on when the user's current avatar equals the index. parent must
    /// be the owning panel, because clicks write into its m_preSelectImg.
    /// </summary>
    public void SetHeadImgInfo(int iIdx, GameObject obj, UserInfoModifyUI parent)
    {
        GameObject temp = obj.transform.FindChild("SpriteBg").gameObject;
        UIEventListener.Get(temp).onClick = onHeadImgClick;

        m_spHead = obj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
        AtlasMaster.Instance.AssignSprite(m_spHead, "avatar" + iIdx);

        m_iIdx = iIdx;

        m_objUseImg = obj.transform.FindChild("Sprite_Use").gameObject;
        m_objUseImg.SetActive(false);

        m_objSelect = obj.transform.FindChild("Sprite_Select").gameObject;
        m_objSelect.SetActive(false);

        if (gameInfo.getInstance().UserSelf.Avator == m_iIdx)
        {
            m_objUseImg.SetActive(true);
        }

        m_parent = parent;
    }

    /// <summary>
    /// Clicking the avatar already in use does nothing. Otherwise the previously picked cell loses
    /// its highlight and this cell becomes the panel's pick, so clicks keep at most one highlight
    /// on.
    /// </summary>
    void onHeadImgClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);

        if (m_objUseImg.activeSelf)
        {
            return;
        }

        if (m_parent.m_preSelectImg != null)
        {
            m_parent.m_preSelectImg.Reset();
        }
        m_parent.m_preSelectImg = transform.GetComponent<HeadImgInfo>();
        m_objSelect.SetActive(true);
    }

    /// <summary>
    /// Clears only the selection highlight; the in-use marker is left to Update.
    /// </summary>
    public void Reset()
    {
        m_objSelect.SetActive(false);
    }

    /// <summary>
    /// Re-syncs the in-use marker with the user's current avatar. The panel calls this on every
    /// cell when the grid opens and after a server reply, so the marker follows a confirmed change.
    /// </summary>
    public void Update()
    {
        if (gameInfo.getInstance().UserSelf.Avator != m_iIdx)
        {
            m_objUseImg.SetActive(false);
        }
        else
        {
            m_objUseImg.SetActive(true);
        }
    }

    public int HeadImgIdx
    {
        get
        {
            return m_iIdx;
        }
    }
}

public class UserInfoModifyUI : UIBase
{
    public static UserInfoModifyUI m_Instance = null;
    /// <summary>
    /// Fetches the panel component from UIMgr on first access and caches it in m_Instance.
    /// </summary>
    public static UserInfoModifyUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = UIMgr.Instance.GetPanelComponent("UserInfoModifyUI") as UserInfoModifyUI;
            }

            return m_Instance;
        }
    }

    // 个人信息设置
    GameObject m_objModify;
    // 头像设置
    GameObject m_objHeadImg;

    // 个人信息保存按钮
    GameObject m_objSaveBt;

    UISprite m_spHeadImg;
    UIInput m_IpNickName;
    UIInput m_IpPhone;
    UIToggle m_TgMale;
    UIToggle m_TgFemale;
    UILabel m_lbModifyTips;

    GameObject m_objScrollView;
    GameObject m_objTemplate;
    /// <summary>
    /// The grid cell picked but not yet confirmed, or null when nothing is picked. Cells set it;
    /// Show, ShowHeadImgSetUI, the return button and the confirm button clear it.
    /// </summary>
    public HeadImgInfo m_preSelectImg = null;

    /// <summary>
    /// Row layout of the grid: the first row sits at y 130 and each later row 120 lower.
    /// </summary>
    float m_fStartY = 130.0f;
    float m_fOffsetY = -120.0f;

    /// <summary>
    /// Every HeadImgInfo cell built, in index order, so the in-use markers can be refreshed in one
    /// pass.
    /// </summary>
    ArrayList m_alHeadImgInfo = new ArrayList();


    protected override void V_Init()
    {
        base.V_Init();

        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.UserInfoModify;
        // The scroll view's clip panel gets a depth one above the main panel, so the avatar cells
        // draw over it.
        transform.FindChild("Obj_Avatar/Obj_ScrollView/Panel").GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.UserInfoModify + 1;

        GameObject obj = null;
        UILabel lab = null;

        m_objModify = transform.FindChild("Obj_Modify").gameObject;
        m_objHeadImg = transform.FindChild("Obj_Avatar").gameObject;

        // A click on the collision sprite closes the whole panel.
        obj = transform.FindChild("Sprite_Collision").gameObject;
        UIEventListener.Get(obj).onClick = onCollisionClick;

        //*********Modify***************
        obj = m_objModify.transform.FindChild("Button_Close").gameObject;
        UIEventListener.Get(obj).onClick = onModifyCloseBtClick;

        m_objSaveBt = m_objModify.transform.FindChild("Button_Save").gameObject;
        UIEventListener.Get(m_objSaveBt).onClick = onModifySaveBtClick;

        m_spHeadImg = m_objModify.transform.FindChild("UserImage/UserAvatar").GetComponent<UISprite>();
        UIEventListener.Get(m_spHeadImg.gameObject).onClick = onHeadImgClick;

        m_IpNickName = m_objModify.transform.FindChild("Sprite_NameBg").GetComponent<UIInput>();
        m_IpNickName.value = string.Empty;
        m_IpNickName.transform.localPosition = new Vector3(-110.0f, -20.0f, 0.0f);

        m_IpPhone = m_objModify.transform.FindChild("Sprite_PhoneBg").GetComponent<UIInput>();
        m_IpPhone.defaultText = CSVLoadMgr.Instance.m_stringCSV.GetString(5705);
        m_IpPhone.value = string.Empty;

        if (Global.Instance.ANDROIDUISHOW == false)
        {
            m_IpPhone.gameObject.SetActive(false);
        }
        m_IpPhone.gameObject.SetActive(false);

        m_TgMale = m_objModify.transform.FindChild("Male").GetComponent<UIToggle>();
        m_TgMale.customSet = true;

        lab = m_objModify.transform.FindChild("Male/Label").GetComponent<UILabel>();
        lab.text = Util.LoadStringCsvFromDict(1562);

        m_TgFemale = m_objModify.transform.FindChild("Female").GetComponent<UIToggle>();
        m_TgFemale.customSet = true;

        lab = m_objModify.transform.FindChild("Female/Label").GetComponent<UILabel>();
        lab.text = Util.LoadStringCsvFromDict(1563);

        m_TgMale.transform.localPosition = new Vector3(-80.0f, -120.0f, 0.0f);
        m_TgFemale.transform.localPosition = new Vector3(0.0f - 0.0f, -120.0f, 0.0f);

        obj = m_objModify.transform.FindChild("Label_Sex").gameObject;
        obj.transform.localPosition = new Vector3(-160, -120, 0);
        m_objSaveBt.transform.localPosition = new Vector3(0, -190, 0);
        lab = obj.GetComponent<UILabel>();
        lab.text = Util.LoadStringCsvFromDict(1561);

        // The sex toggles are set from the user's stored sex before the form is first shown.
        SetSexToggleState();

        m_lbModifyTips = m_objModify.transform.FindChild("Sprite_TipsBg/Label").GetComponent<UILabel>();
        // The tips box under the form starts hidden.
        m_lbModifyTips.transform.parent.gameObject.SetActive(false);


        //*********HeadImg***************

        obj = m_objHeadImg.transform.FindChild("Button_Close").gameObject;
        UIEventListener.Get(obj).onClick = onHeadImgReturnBtClick;
        obj = m_objHeadImg.transform.FindChild("Button_Return").gameObject;
        UIEventListener.Get(obj).onClick = onHeadImgReturnBtClick;

        obj = m_objHeadImg.transform.FindChild("Button_OK").gameObject;
        UIEventListener.Get(obj).onClick = onHeadImgConfirmBtClick;

        m_objScrollView = m_objHeadImg.transform.FindChild("Obj_ScrollView/Panel").gameObject;
        m_objTemplate = m_objHeadImg.transform.FindChild("Obj_ScrollView/Template").gameObject;
        m_objTemplate.SetActive(false);

        StringBuilder sb = new StringBuilder();
        // Labels the in-use markers of the template's three cells, Img1 to Img3, before any
        // cloning, so every row cloned from the template carries the text.
        for (int i = 1; i < 4; ++i)
        {
            sb.Length = 0;
            sb.Append("Img");
            sb.Append(i);
            sb.Append("/Sprite_Use/Label");
            lab = m_objTemplate.transform.FindChild(sb.ToString()).GetComponent<UILabel>();
            lab.text = Util.LoadStringCsvFromDict(2022);
        }

        // The grid is built last because it clones the template prepared above.
        InitHeadImgUI();
    }

    void Start()
    {
        // Builds the panel if nothing has called V_Init before it starts.
        if (!bInit)
        {
            V_Init();
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Always opens on the info form. Any pending pick is dropped, the avatar grid is hidden, and
    /// the toggles and fields are reloaded from the user's data.
    /// </summary>
    public void Show()
    {
        SetVisible(true);

        m_preSelectImg = null;
        HideHeadImgSetUI();
        SetSexToggleState();
        ShowModifyUI();
    }

    public void Hide()
    {
        SetVisible(false);
    }

    void ShowModifyUI()
    {
        // The fields are reloaded before the form is shown, so it never shows stale values.
        UpdataModifyUI();
        m_objModify.SetActive(true);
    }

    void HideModifyUI()
    {
        m_objModify.SetActive(false);
    }

    void ShowHeadImgSetUI()
    {
        // Scrolls the grid back to its top by resetting the scroll view, the panel position and
        // the clip offset. It also drops any pick and refreshes the in-use markers before showing
        // the grid.
        m_objScrollView.GetComponent<UIScrollView>().ResetPosition();
        m_objScrollView.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_objScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, 0.0f);
        m_preSelectImg = null;
        UpdataHeadImgUI();
        m_objHeadImg.SetActive(true);
    }

    void HideHeadImgSetUI()
    {
        // Clears the highlight of the pending pick but keeps the reference, which
        // onHeadImgConfirmBtClick still reads after calling this.
        if (m_preSelectImg != null)
        {
            m_preSelectImg.Reset();
        }
        m_objHeadImg.SetActive(false);
    }

    void onCollisionClick(GameObject obj)
    {
        Hide();
    }

    void onModifyCloseBtClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);

        HideModifyUI();

        Hide();
    }

    void onHeadImgClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);

        // Tapping the avatar on the form swaps the form for the grid.
        HideModifyUI();
        ShowHeadImgSetUI();
    }

    void onHeadImgCloseBtClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);

        HideHeadImgSetUI();
    }

    void onModifySaveBtClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);

        string NickName = m_IpNickName.value;
        // The nickname must be 4 to 12 characters long, so a 3-character name shows a tip and
        // nothing is sent.
        if (NickName.Length < 4 || NickName.Length > 12)
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(2017), true);
            return;
        }

        string Phone = m_IpPhone.value;
        // The phone may be empty or exactly 11 characters; 10 characters are rejected.
        if (Phone.Length != 11 && string.IsNullOrEmpty(Phone) == false)
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(2014), true);
            return;
        }

        // Sex is sent as 1 when the female toggle is on, otherwise 0.
        int sex = 0;
        if (m_TgFemale.value)
        {
            sex = 1;
        }

        SendModifyMsg(sex, NickName, Phone);

        // The panel hides at once, and the loading overlay waits for InfoModifyCallback or
        // errorCodeHandle.
        LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_UserInfo);

        Hide();
    }

    void onHeadImgReturnBtClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);

        // Discards the pick and returns to the form without sending anything.
        if (m_preSelectImg != null)
        {
            m_preSelectImg.Reset();
            m_preSelectImg = null;
        }

        HideHeadImgSetUI();
        ShowModifyUI();
    }

    void onHeadImgConfirmBtClick(GameObject obj)
    {
        soundManager.Instance.playNormalSound(soundEffectType.NormalButton);

        // Returns to the form first. The form still shows the old avatar until InfoModifyCallback
        // reloads it from the updated user data.
        ShowModifyUI();
        HideHeadImgSetUI();

        if (m_preSelectImg == null)
        {
            return;
        }

        // The index is read before the pick is cleared. HideHeadImgSetUI above removed only the
        // highlight.
        int iIdx = m_preSelectImg.HeadImgIdx;
        m_preSelectImg.Reset();
        m_preSelectImg = null;

        SendHeadImgSetMsg(iIdx);

        LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_UserInfo);
    }

    void UpdataModifyUI()
    {
        // Fills the form from gameInfo's user: the avatar sprite is avatar plus the index,
        // followed by nickname and phone. Unsaved edits in the fields are overwritten.
        string strSpriteName = string.Format("avatar{0}", gameInfo.getInstance().UserSelf.Avator);
        AtlasMaster.Instance.AssignSprite(m_spHeadImg, strSpriteName);
        m_IpNickName.value = gameInfo.getInstance().UserSelf.NickName;

        m_IpPhone.value = gameInfo.getInstance().UserSelf.PhoneNum;
    }

    /// <summary>
    /// Builds grid rows from m_objTemplate with three cells per row. With 9 avatars, Row is ceil(9
    /// / 3.0) = 3, so scrolling is turned off because three rows fit; more than three rows would
    /// turn it on.
    /// </summary>
    void InitHeadImgUI()
    {
        if (m_objScrollView == null || m_objTemplate == null)
        {
            return;
        }

        int iListLen = 9; //全部图片的个数
        int Row = Mathf.CeilToInt(iListLen / 3.0f); //总行数

        if (Row <= 3)
        {
            m_objScrollView.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            m_objScrollView.GetComponent<UIScrollView>().enabled = true;
        }

        for (int i = 1; i <= Row; i++)
        {
            GameObject tempObj = Instantiate(m_objTemplate) as GameObject;
            if (tempObj == null)
            {
                Debug.Log("Instantiate Head Image error");
                return;
            }

            // Rows 1 to 3 land at y 130, 10 and -110.
            float posY = m_fStartY + m_fOffsetY * (i - 1);
            tempObj.name = string.Format("Head{0}", i);
            tempObj.transform.parent = m_objScrollView.transform;
            tempObj.transform.localScale = Vector3.one;
            tempObj.transform.localPosition = new Vector3(0.0f, posY, 0.0f);
            tempObj.SetActive(true);

            for (int j = 1; j < 4; j++)
            {
                string temp1 = string.Format("Img{0}", j);
                GameObject obj = tempObj.transform.FindChild(temp1).gameObject;
                obj.AddComponent<HeadImgInfo>();
                // The cell index is (row - 1) * 3 + column - 1, so row 2, column 3 gives 5, and
                // indices run from 0 to 8. Cells past the count are hidden when the total is not a
                // multiple of three.
                int iIdx = (i - 1) * 3 + j - 1;
                if (iIdx >= iListLen)
                {
                    obj.SetActive(false);
                }
                else
                {
                    obj.SetActive(true);
                    obj.GetComponent<HeadImgInfo>().SetHeadImgInfo(iIdx, obj, this);
                    HeadImgInfo tempInfo = obj.GetComponent<HeadImgInfo>();
                    m_alHeadImgInfo.Add(tempInfo);
                }
            }
        }
    }

    void UpdataHeadImgUI()
    {
        int iLen = m_alHeadImgInfo.Count;
        for (int i = 0; i < iLen; ++i)
        {
            ((HeadImgInfo)m_alHeadImgInfo[i]).Update();
        }
    }

    public void UpdataUI()
    {
        // Refreshes only while the panel is active, and only the sub-panel that is open; the sex
        // toggles are reloaded in either case.
        if (gameObject.activeSelf == false)
        {
            return;
        }

        SetSexToggleState();

        if (m_objModify.activeSelf)
        {
            UpdataModifyUI();
        }
        else if (m_objHeadImg.activeSelf)
        {
            UpdataHeadImgUI();
        }
    }

    void SetSexToggleState()
    {
        // Sex 1 turns on the female toggle, and every other value selects male. Both toggles are
        // written, so exactly one ends up on.
        if (gameInfo.getInstance().UserSelf.Sex == 1)
        {
            m_TgFemale.value = true;
            m_TgMale.value = false;
        }
        else
        {
            m_TgMale.value = true;
            m_TgFemale.value = false;
        }
    }

    void SendModifyMsg(int iSex, string strName, string strPhone)
    {
        // The server call takes its arguments in a different order: name, sex, phone.
        MileZa.Net.NetMgr.GetSingletonPtr().SendModifyPersonalInfo(strName, iSex, strPhone);
    }

    void SendHeadImgSetMsg(int iIdx)
    {
        MileZa.Net.NetMgr.GetSingletonPtr().SendModifyImageindex(iIdx);
    }

    //服务器返回信息修改成功
    public void InfoModifyCallback()
    {
        // Closes the user-info loading overlay and reloads the panel from the updated user data.
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_UserInfo);
        UpdataUI();
    }

    public void errorCodeHandle(MileZa.Net.LOCAL_ERROR_CODE type)
    {
        // On a server error, closes the same overlay and shows the message mapped from the error
        // code.
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_UserInfo);
        TipDialogUI.Instance.ShowTip(Util.FindErrorContentFromErrorType(type), true);
    }
}
