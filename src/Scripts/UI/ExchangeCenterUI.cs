/*
 * Runs a three-tab exchange screen (real goods, virtual goods, exchange records) and a confirm
 * dialog that collects a phone number and, for bound users, a password. Show resets state, selects
 * the real tab and sends a query through ExchangeDataMgr. Each tab handler shows its page and
 * queries again only once a per-tab interval has passed. Replies come back through
 * OnExchangeDataUpdate or OnSynPearlNum, which call UpdateUI to rebuild only the active page from
 * the manager's data, reusing row objects by name and parking spare rows in a holder. Setting
 * ExchangeRealID or ExchangeVirtualID clears the other, and the submit handler sends whichever one
 * is positive.
 */
using System.Text;
using UnityEngine;

public class ExchangeCenterUI : UIBase
{
    /// <summary>
    /// Tab toggles. V_Init binds each one's onChange, and each handler acts only when its own
    /// toggle turns on.
    /// </summary>
    private UIToggle m_tgReal = null;
    private UIToggle m_tgVirtual = null;
    private UIToggle m_tgRecord = null;

    /// <summary>
    /// Real-goods page objects: the page root, the scroll panel that holds the shown rows, the row
    /// template that is cloned when no spare row exists, and the holder where unused rows are
    /// parked for reuse.
    /// </summary>
    private GameObject m_objReal = null;
    private GameObject m_objRealPanel = null;
    private GameObject m_objRealTemplate = null;
    private GameObject m_objRealCreate = null;
    /// <summary>
    /// Each real-goods row holds four goods and sits 360 units below the previous one, so row 1 is
    /// at Y 0 and row 3 is at Y -720.
    /// </summary>
    private float m_fRealOffsetY = -360f;
    private float m_fRealStartY = 0f;

    /// <summary>
    /// Virtual-goods page objects, laid out and reused the same way as the real-goods page.
    /// </summary>
    private GameObject m_objVirtual = null;
    private GameObject m_objVirtualPanel = null;
    private GameObject m_objVirtualTemplate = null;
    private GameObject m_objVirtualCreate = null;
    private float m_fVirtualOffsetY = -360f;
    private float m_fVirtualStartY = 0f;

    /// <summary>
    /// Record page objects. m_objRecordTips is the label that is shown only when there are no
    /// records.
    /// </summary>
    private GameObject m_objRecord = null;
    private GameObject m_objRecordPanel = null;
    private GameObject m_objRecordTemplate = null;
    private GameObject m_objRecordCreate = null;
    private GameObject m_objRecordTips = null;
    /// <summary>
    /// Each record takes its own row: row 1 at Y 110, then 70 units lower per record, so record 3
    /// is at Y -30.
    /// </summary>
    private float m_fRecordStartY = 110f;
    private float m_fRecordOffsetY = -70f;

    /// <summary>
    /// The confirm dialog root, and the group inside it that holds the phone and password inputs.
    /// </summary>
    private GameObject m_objSubmitPanel = null;
    private GameObject m_objSubmitPhone = null;

    /// <summary>
    /// Phone, phone-confirm and password inputs, which are read and trimmed by
    /// onSubmitPhoneBtClick.
    /// </summary>
    private UIInput m_ipPhone = null;
    private UIInput m_ipPhoneConfirm = null;
    private UIInput m_ipPassword = null;

    /// <summary>
    /// Password input and its prefix sprite. ShowSubmitPhonePanel shows both only for bound users.
    /// </summary>
    private GameObject m_objPassword = null;
    private GameObject m_objPasswordPre = null;

    /// <summary>
    /// Pearl balance label and the shared tips label, whose text changes with the active tab.
    /// </summary>
    private UILabel m_lbPearlNum = null;
    private UILabel m_lbTips = null;

    /// <summary>
    /// Realtime of the last query sent for each tab. A value of 0 means no query has been sent
    /// since Reset, so the next selection of that tab queries at once, whatever the interval.
    /// </summary>
    private float m_fLastRealTime = 0.0f;
    private float m_fLastVirtualTime = 0.0f;
    private float m_fLastRecordTime = 0.0f;

    /// <summary>
    /// Good waiting to be submitted. The two setters keep at most one of these non-zero, although
    /// Reset can set both to 0.
    /// </summary>
    private int m_iExchangeRealID = 0;
    private int m_iExchangeVirtualID = 0;

    #region Function
    /// <summary>
    /// Cached instance, filled lazily by the Instance getter.
    /// </summary>
    public static ExchangeCenterUI m_Instance = null;

    /// <summary>
    /// 实物兑换ID
    /// </summary>
    public int ExchangeRealID
    {
        get
        {
            return m_iExchangeRealID;
        }
        set
        {
            // Clearing the virtual ID means a later submit cannot send a virtual exchange left
            // over from an earlier selection.
            m_iExchangeRealID = value;
            m_iExchangeVirtualID = 0;
        }
    }

    /// <summary>
    /// 虚拟兑换ID
    /// </summary>
    public int ExchangeVirtualID
    {
        get
        {
            return m_iExchangeVirtualID;
        }
        set
        {
            // Clearing the real ID matters because onSubmitPhoneBtClick checks the real ID first
            // and would otherwise prefer it.
            m_iExchangeVirtualID = value;
            m_iExchangeRealID = 0;
        }
    }

    /// <summary>
    /// 取得实例
    /// </summary>
    public static ExchangeCenterUI Instance
    {
        get
        {
            // The lookup runs only while the cache is null. A null result, or a component that is
            // not this type, leaves the cache null, so the next access tries again.
            if (null == m_Instance)
                m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("ExchangeCenterUI") as ExchangeCenterUI;

            return m_Instance;
        }
    }
    #endregion

    #region Init
    /// <summary>
    /// Binds all child objects by hierarchy path and sets the static texts from the string table.
    /// It must run before Show or any handler, because every other method uses the fields set here.
    /// </summary>
    protected override void V_Init()
    {
        base.V_Init();

        // Depth order is main panel, then the three scroll panels one above it, then the confirm
        // dialog two above it, so the dialog draws over the list contents.
        transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.ExchangeCenter;
        transform.FindChild("Obj_ScrollView/obj_Real/Panel").GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.ExchangeCenter + 1;
        transform.FindChild("Obj_ScrollView/obj_Virtual/Panel").GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.ExchangeCenter + 1;
        transform.FindChild("Obj_ScrollView/obj_Record/Panel").GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.ExchangeCenter + 1;
        transform.FindChild("Panel_Confirm").GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.ExchangeCenter + 2;

        GameObject obj = null;
        UILabel lbContent = null;

        obj = transform.FindChild("Sprite_CloseBt").gameObject;
        UIEventListener.Get(obj).onClick = onCloseBtClick;

        // The background collider uses the same close handler, so a click outside the content
        // closes the screen too.
        obj = transform.FindChild("Sprite_Collider").gameObject;
        UIEventListener.Get(obj).onClick = onCloseBtClick;

        m_tgReal = transform.FindChild("obj_Tabs/Toggle_Real").GetComponent<UIToggle>();
        // onChange fires when a toggle turns on and when it turns off. Each handler ignores the
        // off case.
        EventDelegate.Add(m_tgReal.onChange, onRealTabChange);

        m_tgVirtual = transform.FindChild("obj_Tabs/Toggle_Virtual").GetComponent<UIToggle>();
        EventDelegate.Add(m_tgVirtual.onChange, onVirtualTabChange);

        m_tgRecord = transform.FindChild("obj_Tabs/Toggle_Record").GetComponent<UIToggle>();
        EventDelegate.Add(m_tgRecord.onChange, onRecordTabChange);

        m_lbPearlNum = transform.FindChild("Sprite_DiamondBg/Label").GetComponent<UILabel>();
        m_lbTips = transform.FindChild("Sprite_TipsBg/Label").GetComponent<UILabel>();
        m_lbTips.color = Defines.UIColor.colDeepBack;

        m_objReal = transform.FindChild("Obj_ScrollView/obj_Real").gameObject;
        m_objRealPanel = transform.FindChild("Obj_ScrollView/obj_Real/Panel").gameObject;
        m_objRealCreate = transform.FindChild("Obj_ScrollView/obj_Real/obj_Create").gameObject;
        m_objRealTemplate = transform.FindChild("Obj_ScrollView/obj_Real/Template").gameObject;

        m_objVirtual = transform.FindChild("Obj_ScrollView/obj_Virtual").gameObject;
        m_objVirtualPanel = transform.FindChild("Obj_ScrollView/obj_Virtual/Panel").gameObject;
        m_objVirtualCreate = transform.FindChild("Obj_ScrollView/obj_Virtual/obj_Create").gameObject;
        m_objVirtualTemplate = transform.FindChild("Obj_ScrollView/obj_Virtual/Template").gameObject;

        m_objRecord = transform.FindChild("Obj_ScrollView/obj_Record").gameObject;
        m_objRecordPanel = transform.FindChild("Obj_ScrollView/obj_Record/Panel").gameObject;
        m_objRecordCreate = transform.FindChild("Obj_ScrollView/obj_Record/obj_Create").gameObject;
        m_objRecordTemplate = transform.FindChild("Obj_ScrollView/obj_Record/Template").gameObject;

        // Header captions and the empty-list tip for the record page are set once, here, not on
        // each refresh.
        lbContent = transform.FindChild("Obj_ScrollView/obj_Record/Sprite_TopBg/Label_Name").GetComponent<UILabel>();
        lbContent.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4803);
        lbContent.color = Defines.UIColor.colExRecord;

        lbContent = transform.FindChild("Obj_ScrollView/obj_Record/Sprite_TopBg/Label_Cost").GetComponent<UILabel>();
        lbContent.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4804);
        lbContent.color = Defines.UIColor.colExRecord;

        lbContent = transform.FindChild("Obj_ScrollView/obj_Record/Sprite_TopBg/Label_Time").GetComponent<UILabel>();
        lbContent.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4805);
        lbContent.color = Defines.UIColor.colExRecord;

        lbContent = transform.FindChild("Obj_ScrollView/obj_Record/Sprite_TopBg/Label_State").GetComponent<UILabel>();
        lbContent.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4806);
        lbContent.color = Defines.UIColor.colExRecord;

        lbContent = transform.FindChild("Obj_ScrollView/obj_Record/Label_Tips").GetComponent<UILabel>();
        lbContent.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4807);
        lbContent.color = Defines.UIColor.colDeepBack;
        m_objRecordTips = lbContent.gameObject;

        m_objSubmitPanel = transform.FindChild("Panel_Confirm").gameObject;
        obj = m_objSubmitPanel.transform.FindChild("Button_CloseBt").gameObject;
        UIEventListener.Get(obj).onClick = onSubmitCloseBtClick;

        m_objSubmitPhone = transform.FindChild("Panel_Confirm/obj_Phone").gameObject;

        // Both phone inputs show the same caption text. Their typed values are compared on submit.
        lbContent = m_objSubmitPhone.transform.FindChild("Input_Phone/Label").GetComponent<UILabel>();
        lbContent.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4825);
        lbContent.color = Defines.UIColor.colLightBack;

        lbContent = m_objSubmitPhone.transform.FindChild("Input_Phone2/Label").GetComponent<UILabel>();
        lbContent.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4825);
        lbContent.color = Defines.UIColor.colLightBack;

        lbContent = m_objSubmitPhone.transform.FindChild("Input_Password/Label").GetComponent<UILabel>();
        lbContent.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4828);
        lbContent.color = Defines.UIColor.colLightBack;
        m_objPassword = lbContent.gameObject;

        m_objPasswordPre = m_objSubmitPhone.transform.FindChild("Input_Password/Sprite_Pre").gameObject;

        m_ipPhone = m_objSubmitPhone.transform.FindChild("Input_Phone").GetComponent<UIInput>();
        m_ipPhoneConfirm = m_objSubmitPhone.transform.FindChild("Input_Phone2").GetComponent<UIInput>();
        m_ipPassword = m_objSubmitPhone.transform.FindChild("Input_Password").GetComponent<UIInput>();
        // This replaces the label object assigned above, so ShowSubmitPhonePanel shows and hides
        // the whole password input object.
        m_objPassword = m_ipPassword.gameObject;

        obj = m_objSubmitPhone.transform.FindChild("Button_Exchange").gameObject;
        UIEventListener.Get(obj).onClick = onSubmitPhoneBtClick;
    }

    void Start()
    {

    }
    #endregion

    #region Show/Hide
    /// <summary>
    /// Opens the screen with the real tab selected. Reset zeroes m_fLastRealTime, and
    /// SendQueryRealDataMsg then stamps it, so switching back to the real tab within the interval
    /// does not query again.
    /// </summary>
    public void Show()
    {
        SetVisible(true);

        m_lbPearlNum.text = Singleton<ExchangeDataMgr>.Instance.CurPearlNum.ToString();
        Reset();

        //发送查询实物兑换信息
        SendQueryRealDataMsg();
    }

    /// <summary>
    /// Reset also drops any pending exchange ID, so a reopened screen starts with no good selected.
    /// </summary>
    public void Hide()
    {
        Reset();

        m_tgReal.value = true;
        SetVisible(false);
    }

    /// <summary>
    /// Zeroing all three timestamps makes each tab query on its first selection after this call.
    /// </summary>
    private void Reset()
    {
        m_tgReal.value = true;
        m_iExchangeRealID = 0;
        m_iExchangeVirtualID = 0;

        m_fLastRealTime = 0.0f;
        m_fLastVirtualTime = 0.0f;
        m_fLastRecordTime = 0.0f;
    }

    /// <summary>
    /// 显示实物商品详情界面
    /// </summary>
    private void showRealGoodUI()
    {
        // Scrolls the list back to the top. The panel position and clip offset are both zeroed so
        // the clip window stays aligned with rows placed from Y 0.
        m_objRealPanel.GetComponent<UIScrollView>().ResetPosition();
        m_objRealPanel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_objRealPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, 0.0f);

        m_objReal.SetActive(true);

        // Showing one page hides the other two. UpdateUI relies on this to find the single active
        // page it should rebuild.
        hideVirtualGoodUI();
        hideRecordUI();

        // Both goods pages show tip 4810; the record page shows 4811.
        m_lbTips.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4810);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    private void hideRealGoodUI()
    {
        m_objReal.SetActive(false);
    }

    /// <summary>
    /// 显示虚拟商品详情界面
    /// </summary>
    private void showVirtualGoodUI()
    {
        m_objVirtualPanel.GetComponent<UIScrollView>().ResetPosition();
        m_objVirtualPanel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_objVirtualPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, 0.0f);

        m_objVirtual.SetActive(true);

        hideRealGoodUI();
        hideRecordUI();

        m_lbTips.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4810);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    private void hideVirtualGoodUI()
    {
        m_objVirtual.SetActive(false);
    }

    /// <summary>
    /// 显示兑换记录详情界面
    /// </summary>
    private void showRecordUI()
    {
        // Same scroll reset as the goods pages, except the record panel is placed at Y -40.
        m_objRecordPanel.GetComponent<UIScrollView>().ResetPosition();
        m_objRecordPanel.transform.localPosition = new Vector3(0.0f, -40.0f, 0.0f);
        m_objRecordPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, 0.0f);

        m_objRecord.SetActive(true);

        hideRealGoodUI();
        hideVirtualGoodUI();

        m_lbTips.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4811);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    private void hideRecordUI()
    {
        m_objRecord.SetActive(false);
    }

    /// <summary>
    /// 显示手机号输入界面
    /// </summary>
    public void ShowSubmitPhonePanel()
    {
        //弹出对话框
        showSubmitPanel();

        // A UserIsBind value of 1 counts as bound. The submit handler uses the same test to decide
        // whether to check and send the password.
        if (gameInfo.getInstance().UserIsBind == 1)	//已绑定
        {
            m_objPassword.SetActive(true);
            m_objPasswordPre.SetActive(true);
        }
        else
        {
            m_objPassword.SetActive(false);
            m_objPasswordPre.SetActive(false);
        }

        m_objSubmitPhone.SetActive(true);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void hideSubmitPhonePanel()
    {
        // Hides the input group first, then the whole dialog.
        m_objSubmitPhone.SetActive(false);

        hideSubmitPanel();
    }

    /// <summary>
    /// 显示提交对话框
    /// </summary>
    private void showSubmitPanel()
    {
        m_objSubmitPanel.SetActive(true);
    }

    /// <summary>
    /// 隐藏提交对话框
    /// </summary>
    private void hideSubmitPanel()
    {
        m_objSubmitPanel.SetActive(false);
    }
    #endregion

    #region Event

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void onCloseBtClick(GameObject obj)
    {
        // Closing goes through Hide, so the tab selection, the timestamps and the pending IDs are
        // all reset.
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        Hide();
    }

    /// <summary>
    /// 实物页处理
    /// </summary>
    public void onRealTabChange()
    {
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        // Returning when the toggle turns off keeps the tab being left from running its refresh
        // and query.
        if (false == m_tgReal.value)
            return;

        showRealGoodUI();

        // Throttle check. For example, with MsgIntervalTime 5 and the last query at 100, returning
        // at 103 gives 3 < 5, so the page shows the rows it last built and sends nothing;
        // returning at 106 sends a new query.
        float fCurTime = Time.realtimeSinceStartup;
        float fInterval = fCurTime - m_fLastRealTime;
        if (m_fLastRealTime > 0.0f && fInterval < Singleton<ExchangeDataMgr>.Instance.MsgIntervalTime)
            return;

        SendQueryRealDataMsg();
    }

    /// <summary>
    /// 虚拟页处理
    /// </summary>
    public void onVirtualTabChange()
    {
        // Same flow as the real tab, but for virtual goods and their own timestamp.
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        if (false == m_tgVirtual.value)
            return;

        showVirtualGoodUI();

        float fCurTime = Time.realtimeSinceStartup;
        float fInterval = fCurTime - m_fLastVirtualTime;
        if (m_fLastVirtualTime > 0.0f && fInterval < Singleton<ExchangeDataMgr>.Instance.MsgIntervalTime)
            return;

        SendQueryVirtualDataMsg();
    }

    /// <summary>
    /// 兑换记录处理
    /// </summary>
    public void onRecordTabChange()
    {
        // Same flow again, for records. ResetRecordTime can clear this timestamp from outside to
        // force a query.
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        if (false == m_tgRecord.value)
            return;

        showRecordUI();

        float fCurTime = Time.realtimeSinceStartup;
        float fInterval = fCurTime - m_fLastRecordTime;
        if (m_fLastRecordTime > 0.0f && fInterval < Singleton<ExchangeDataMgr>.Instance.MsgIntervalTime)
            return;

        SendQueryRecordDataMsg();
    }

    /// <summary>
    /// 提交取消界面
    /// </summary>
    public void onSubmitCloseBtClick(GameObject obj)
    {
        // Hides only the dialog root. The phone group stays active, and the pending exchange ID
        // stays set.
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        hideSubmitPanel();
    }

    /// <summary>
    /// 提交手机号
    /// </summary>
    public void onSubmitPhoneBtClick(GameObject obj)
    {
        // Checks run in this order: both phone fields must be 1–11 characters after trimming, the
        // two must match, and bound users must give a 6–20 character password. The first failure
        // shows a tip and returns with the dialog still open.
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
        bool bUserIsBind = gameInfo.getInstance().UserIsBind == 1 ? true : false;

        string strPhone = m_ipPhone.value.Trim();
        if (strPhone.Length <= 0 || strPhone.Length > 11)
        {
            TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2014), true);
            return;
        }

        string strPhoneNumber = m_ipPhoneConfirm.value.Trim();
        if (strPhoneNumber.Length <= 0 || strPhoneNumber.Length > 11)
        {
            TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(2014), true);
            return;
        }

        // The comparison is exact after trimming. For example, "13800" and "13800 " match, but
        // "13800" and "138000" fail with tip 4809.
        if (false == strPhone.Equals(strPhoneNumber))
        {
            TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(4809), true);
            return;
        }

        string strPassword = m_ipPassword.value.Trim();
        if (bUserIsBind == true && (strPassword.Length < 6 || strPassword.Length > 20))
        {
            TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(2004), true);
            return;
        }

        // The real exchange is checked first and carries the phone number; unbound users send an
        // empty password. The virtual exchange sends neither. If neither ID is positive, nothing
        // is sent, but the dialog still closes.
        if (m_iExchangeRealID > 0)
        {
            if (bUserIsBind == true)
                SendExchangeRealMsg(m_iExchangeRealID, strPhone, strPassword);
            else
                SendExchangeRealMsg(m_iExchangeRealID, strPhone, string.Empty);
        }
        else if (m_iExchangeVirtualID > 0)
        {
            SendExchangeVirtualMsg(m_iExchangeVirtualID);
        }

        hideSubmitPhonePanel();
    }
    #endregion

    #region Update
    /// <summary>
    /// Closes the exchange loading overlay under the same MiddleScene condition the Send methods
    /// use to open it. The overlay is closed even when the screen is inactive; a hidden screen then
    /// skips the rebuild.
    /// </summary>
    protected void UpdateUI()
    {
        if (gameInfo.getInstance().MiddleScene != null)
            LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Exchange);
        if (!this.gameObject.activeSelf) return;

        // Rebuilds only the active page, then calls its show method again to reset the scroll
        // position and tips text for the new rows.
        if (m_objReal.activeSelf)
        {
            updateRealPanel();
            showRealGoodUI();
        }
        else if (m_objVirtual.activeSelf)
        {
            updateVirtualPanel();
            showVirtualGoodUI();
        }
        else if (m_objRecord.activeSelf)
        {
            updateRecordPanel();
            showRecordUI();
        }
    }

    /// <summary>
    /// 实物信息刷新
    /// </summary>
    private void updateRealPanel()
    {
        // Builds one row per four goods: iShowGroupCount = ceil(count / 4), so 9 goods give 3 rows
        // and 0 goods give none. iTotalGroupCount counts the rows already in the panel plus the
        // rows parked in the holder.
        if (null == m_objRealPanel || null == m_objRealTemplate || null == m_objRealCreate) return;

        int iCount = Singleton<ExchangeDataMgr>.Instance.RealGoodCount;
        int iShowGroupCount = Mathf.CeilToInt(iCount / (float)4);
        int iTotalGroupCount = m_objRealPanel.transform.childCount + m_objRealCreate.transform.childCount;

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // With one row or fewer the list cannot scroll, so dragging is disabled.
        if (iShowGroupCount <= 1)
        {
            m_objRealPanel.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            m_objRealPanel.GetComponent<UIScrollView>().enabled = true;
        }
        //创建+刷新
        int i = 1;
        for (; i <= iShowGroupCount; i++)
        {
            sb.Length = 0;
            sb.Append("Template");
            sb.Append(i.ToString());

            GameObject itemObj = null;

            bool bNew = false;
            // Row i is looked up by the name "Template{i}": first in the panel while i is within
            // its child count, then in the holder while i is within the combined count. Only after
            // that is a new row cloned from the template.
            if (i <= m_objRealPanel.transform.childCount)
            {
                itemObj = m_objRealPanel.transform.FindChild(sb.ToString()).gameObject;
            }
            else if (i <= iTotalGroupCount)
            {
                itemObj = m_objRealCreate.transform.FindChild(sb.ToString()).gameObject;
            }
            else
            {
                bNew = true;
                itemObj = Instantiate(m_objRealTemplate) as GameObject;
            }

            if (null == itemObj)
            {
                Debug.Log("Instantiate Template error");
                return;
            }

            // For example, row 2 is at 0 + 1 × -360 = -360.
            float fStartPosY = m_fRealStartY + (i - 1) * m_fRealOffsetY;

            // The name is set on every pass so a cloned row can be found by its number on later
            // refreshes. Reused rows are moved back under the panel and reactivated.
            itemObj.name = sb.ToString();
            itemObj.transform.parent = m_objRealPanel.transform;
            itemObj.transform.localScale = Vector3.one;
            itemObj.transform.localPosition = new Vector3(0.0f, fStartPosY, 0.0f);
            itemObj.SetActive(true);

            // Each row has four slots named Img1 to Img4.
            for (int j = 1; j < 5; j++)
            {
                sb.Length = 0;
                sb.Append("Img");
                sb.Append(j.ToString());
                string strObjName = sb.ToString();

                GameObject objItem = itemObj.transform.FindChild(strObjName).gameObject;
                // Only freshly cloned rows get the component. Reused rows already carry it from
                // when they were created.
                if (bNew)
                {
                    objItem.AddComponent<ExRealGoodUI>();
                }

                // Maps the slot to a goods index: (i - 1) × 4 + (j - 1). With 9 goods, row 3 slot
                // 1 is index 8 and is shown, while slots 2 to 4 give indexes 9 to 11 and are
                // hidden.
                int iIndex = ((i - 1) * 4) + j - 1;
                if (iIndex >= iCount)
                {
                    objItem.SetActive(false);
                }
                else
                {
                    //显示
                    objItem.SetActive(true);

                    ExchangeGood stItemInfo = Singleton<ExchangeDataMgr>.Instance.GetRealGoodInfo(iIndex);
                    // A missing entry skips the slot but leaves it active with whatever it showed
                    // before.
                    if (null == stItemInfo) continue;

                    // Real goods are re-bound with SetExGoodUI on every refresh, whether the row
                    // is new or reused.
                    objItem.GetComponent<ExRealGoodUI>().SetExGoodUI(iIndex, stItemInfo.m_iGoodID, objItem, this);
                }
            }
        }

        //删除多余的物体
        while (m_objRealPanel.transform.childCount >= i)
        {
            sb.Length = 0;
            sb.Append("Template");
            sb.Append(i.ToString());

            GameObject itemObj = m_objRealPanel.transform.FindChild(sb.ToString()).gameObject;

            itemObj.SetActive(false);
            itemObj.transform.parent = m_objRealCreate.transform;
            ++i;
        }
    }

    /// <summary>
    /// 虚拟信息刷新
    /// </summary>
    private void updateVirtualPanel()
    {
        // Same row building as the real page: four goods per row, with rows reused from the panel
        // or holder before new ones are cloned.
        if (null == m_objVirtualPanel || null == m_objVirtualTemplate || null == m_objVirtualCreate) return;

        int iCount = Singleton<ExchangeDataMgr>.Instance.VirtualGoodCount;
        int iShowGroupCount = Mathf.CeilToInt(iCount / (float)4);
        int iTotalGroupCount = m_objVirtualPanel.transform.childCount + m_objVirtualCreate.transform.childCount;

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (iShowGroupCount <= 1)
        {
            m_objVirtualPanel.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            m_objVirtualPanel.GetComponent<UIScrollView>().enabled = true;
        }
        //创建+刷新
        int i = 1;
        for (; i <= iShowGroupCount; i++)
        {
            sb.Length = 0;
            sb.Append("Template");
            sb.Append(i.ToString());

            GameObject itemObj = null;

            bool bNew = false;
            if (i <= m_objVirtualPanel.transform.childCount)
            {
                itemObj = m_objVirtualPanel.transform.FindChild(sb.ToString()).gameObject;
            }
            else if (i <= iTotalGroupCount)
            {
                itemObj = m_objVirtualCreate.transform.FindChild(sb.ToString()).gameObject;
            }
            else
            {
                itemObj = Instantiate(m_objVirtualTemplate) as GameObject;
                bNew = true;
            }

            if (null == itemObj)
            {
                Debug.Log("Instantiate Template error");
                return;
            }

            float fStartPosY = m_fVirtualStartY + (i - 1) * m_fVirtualOffsetY;

            itemObj.name = sb.ToString();
            itemObj.transform.parent = m_objVirtualPanel.transform;
            itemObj.transform.localScale = Vector3.one;
            itemObj.transform.localPosition = new Vector3(0.0f, fStartPosY, 0.0f);
            itemObj.SetActive(true);

            for (int j = 1; j < 5; j++)
            {
                sb.Length = 0;
                sb.Append("Img");
                sb.Append(j.ToString());
                string strObjName = sb.ToString();

                // Looks up the slot by name in the row, then attaches ExVirtualGoodUI only when
                // the row was freshly cloned.
                GameObject itemImgObj = itemObj.transform.FindChild(strObjName).gameObject;
                if (bNew)
                {
                    itemImgObj.AddComponent<ExVirtualGoodUI>();
                }

                int iIndex = ((i - 1) * 4) + j - 1;
                if (iIndex >= iCount)
                {
                    itemImgObj.SetActive(false);
                }
                else
                {
                    //显示
                    itemImgObj.SetActive(true);

                    ExchangeGood stItemInfo = Singleton<ExchangeDataMgr>.Instance.GetVirtualGoodInfo(iIndex);
                    if (null == stItemInfo) continue;

                    // Unlike the real page, a new slot is fully set up with SetExGoodUI, while a
                    // reused slot is only refreshed through UpdateUI with the good ID.
                    if (bNew)
                    {
                        itemImgObj.GetComponent<ExVirtualGoodUI>().SetExGoodUI(iIndex, stItemInfo.m_iGoodID, itemImgObj, this);
                    }
                    else
                    {
                        itemImgObj.GetComponent<ExVirtualGoodUI>().UpdateUI(stItemInfo.m_iGoodID);
                    }
                }
            }
        }

        //删除多余的物体
        while (m_objVirtualPanel.transform.childCount >= i)
        {
            sb.Length = 0;
            sb.Append("Template");
            sb.Append(i.ToString());

            GameObject itemObj = m_objVirtualPanel.transform.FindChild(sb.ToString()).gameObject;

            itemObj.SetActive(false);
            itemObj.transform.parent = m_objVirtualCreate.transform;
            ++i;
        }
    }

    /// <summary>
    /// 兑换信息刷新
    /// </summary>
    private void updateRecordPanel()
    {
        // Records use one row each, so the row count is the record count itself. Scrolling turns
        // on only past four records.
        if (null == m_objRecordPanel || null == m_objRecordTemplate || null == m_objRecordCreate) return;

        int iCount = Singleton<ExchangeDataMgr>.Instance.RecordCount;
        int iShowGroupCount = iCount;
        int iTotalGroupCount = m_objRecordPanel.transform.childCount + m_objRecordCreate.transform.childCount;

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (iShowGroupCount <= 4)
        {
            m_objRecordPanel.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            m_objRecordPanel.GetComponent<UIScrollView>().enabled = true;
        }

        // The empty-list tip is shown exactly when there are zero records.
        if (iCount <= 0)
        {
            m_objRecordTips.SetActive(true);
        }
        else
        {
            m_objRecordTips.SetActive(false);
        }

        //创建+刷新
        int i = 1;
        for (; i <= iShowGroupCount; i++)
        {
            sb.Length = 0;
            sb.Append("Template");
            sb.Append(i.ToString());

            GameObject itemObj = null;

            bool bNew = false;
            if (i <= m_objRecordPanel.transform.childCount)
            {
                itemObj = m_objRecordPanel.transform.FindChild(sb.ToString()).gameObject;
            }
            else if (i <= iTotalGroupCount)
            {
                itemObj = m_objRecordCreate.transform.FindChild(sb.ToString()).gameObject;
            }
            else
            {
                itemObj = Instantiate(m_objRecordTemplate) as GameObject;
                bNew = true;
            }

            if (null == itemObj)
            {
                Debug.Log("Instantiate Template error");
                return;
            }

            // For example, record 2 is at 110 + 1 × -70 = 40.
            float fStartPosY = m_fRecordStartY + (i - 1) * m_fRecordOffsetY;

            itemObj.name = sb.ToString();
            itemObj.transform.parent = m_objRecordPanel.transform;
            itemObj.transform.localScale = Vector3.one;
            itemObj.transform.localPosition = new Vector3(0.0f, fStartPosY, 0.0f);
            itemObj.SetActive(true);

            if (bNew)
            {
                itemObj.AddComponent<ExRecordDataUI>();
            }

            // Records are read by zero-based index i - 1. As on the virtual page, new rows are set
            // up in full and reused rows get UpdateUI.
            ExchangeRecord stItemInfo = Singleton<ExchangeDataMgr>.Instance.GetRecordInfo(i - 1);
            if (null == stItemInfo) continue;

            if (bNew)
            {
                itemObj.GetComponent<ExRecordDataUI>().SetExRecordUI(itemObj, this, i - 1);
            }
            else
            {
                itemObj.GetComponent<ExRecordDataUI>().UpdateUI(i - 1);
            }
        }

        //删除多余的物体
        while (m_objRecordPanel.transform.childCount >= i)
        {
            sb.Length = 0;
            sb.Append("Template");
            sb.Append(i.ToString());

            GameObject itemObj = m_objRecordPanel.transform.FindChild(sb.ToString()).gameObject;

            itemObj.SetActive(false);
            itemObj.transform.parent = m_objRecordCreate.transform;
            ++i;
        }
    }
    #endregion

    #region Message

    /// <summary>
    /// Zeroing this makes the next selection of the record tab send a query immediately, skipping
    /// the interval check.
    /// </summary>
    public void ResetRecordTime()
    {
        m_fLastRecordTime = 0.0f;
    }

    /// <summary>
    /// The time is stamped before sending, so the throttle counts from the request, not from the
    /// reply. The loading overlay opens only when MiddleScene is set, and UpdateUI closes it under
    /// the same condition.
    /// </summary>
    private void SendQueryRealDataMsg()
    {
        m_fLastRealTime = Time.realtimeSinceStartup;

        Singleton<ExchangeDataMgr>.Instance.SendQueryRealData();

        if (gameInfo.getInstance().MiddleScene != null)
            LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_Exchange);
    }

    /// <summary>
    /// Same stamping and overlay rule, for the virtual tab's timestamp.
    /// </summary>
    private void SendQueryVirtualDataMsg()
    {
        m_fLastVirtualTime = Time.realtimeSinceStartup;

        Singleton<ExchangeDataMgr>.Instance.SendQueryVirtualData();

        if (gameInfo.getInstance().MiddleScene != null)
            LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_Exchange);
    }

    /// <summary>
    /// Same stamping and overlay rule, for the record tab's timestamp.
    /// </summary>
    private void SendQueryRecordDataMsg()
    {
        m_fLastRecordTime = Time.realtimeSinceStartup;

        Singleton<ExchangeDataMgr>.Instance.SendQueryRecords();

        if (gameInfo.getInstance().MiddleScene != null)
            LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_Exchange);
    }

    /// <summary>
    /// onSubmitPhoneBtClick passes the phone number as strParam1 and the password, or an empty
    /// string, as strParam2.
    /// </summary>
    public void SendExchangeRealMsg(int iGoodID, string strParam1 = "", string strParam2 = "")
    {
        Singleton<ExchangeDataMgr>.Instance.SendExchangeGood(iGoodID, 
            emExchangeType.em_TYPE_REAL, strParam1, strParam2);

        if (gameInfo.getInstance().MiddleScene != null)
            LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_Exchange);
    }

    /// <summary>
    /// Virtual exchanges send both extra parameters empty.
    /// </summary>
    public void SendExchangeVirtualMsg(int iGoodID)
    {
        Singleton<ExchangeDataMgr>.Instance.SendExchangeGood(iGoodID,
            emExchangeType.em_TYPE_VIRTUAL, string.Empty, string.Empty);

        if (gameInfo.getInstance().MiddleScene != null)
            LoadingUI.Instance.ShowLoading(Global.LoadingTipOutTime, LoadingTypeE.em_Type_Exchange);
    }

    /// <summary>
    /// Callback for new exchange data. It refreshes only the active page and closes the loading
    /// overlay.
    /// </summary>
    public void OnExchangeDataUpdate()
    {
        UpdateUI();
    }

    /// <summary>
    /// Updates the balance label first, then rebuilds the active page so the goods rows refresh
    /// along with the new balance.
    /// </summary>
    public void OnSynPearlNum()
    {
        m_lbPearlNum.text = Singleton<ExchangeDataMgr>.Instance.CurPearlNum.ToString();
        UpdateUI();
    }

    public void OnErrorCodeHandle()
    {

    }
    #endregion
}
