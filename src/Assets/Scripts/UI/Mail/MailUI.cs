/*
 * Drives a mail panel. It lists the mails held by MailDataMgr as reusable row objects, shows the
 * chosen mail's title, time, body and attachments, and forwards delete, collect and read requests
 * to MailDataMgr. Show clears the detail area, then either asks the server for mail data or
 * rebuilds the list from the cached data. Replies come back through UpdateUI, which rebuilds the
 * whole list or refreshes one mail. The list and attachment builders share one pooling scheme:
 * visible rows sit under a scroll panel named Template1..N, spare rows wait hidden under a
 * separate holder object, and new rows are cloned from a template.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class MailUI : UIBase
{
    private UILabel m_lbMailID;

    private UILabel m_lbBottomTips;
    private UILabel m_lbNoMailTips;

    private UnityEngine.GameObject m_objDelBt;
    private UnityEngine.GameObject m_objGetBt;
    private UnityEngine.GameObject m_objGetDelBt;

    private UnityEngine.GameObject m_objMailPanel;
    private UnityEngine.GameObject m_objMailTemplate;
    private UnityEngine.GameObject m_objMailCreate;

    public UnityEngine.GameObject m_objMailInfoBg;

    private UILabel m_lbMailTitle;
    private UILabel m_lbMailContent;
    private UnityEngine.GameObject m_objAffixBg;
    private UISprite m_spAffixIcon;
    private UILabel m_lbAffixNum;

    private UILabel m_lbMailTime;

    private UnityEngine.GameObject m_objAffix;
    private UnityEngine.GameObject m_objAffixPanel;
    private UnityEngine.GameObject m_objAffixTemplate;
    private UnityEngine.GameObject m_objAffixCreate;

    /// <summary>
    /// Maps mail ID to its row component; UpdateUI uses it to refresh a single row. It is cleared
    /// and refilled on every list rebuild, so the same IDs can be added again without a key clash.
    /// </summary>
    private Dictionary<int, MailInfo> m_dicMail;

    /// <summary>
    /// True when the next Show should query the server. Show sets it false after a query, and
    /// SetMailUpdateTime sets it back 10 seconds later, so reopening within that window reuses
    /// cached data.
    /// </summary>
    private bool m_bSynData = true;

    /// <summary>
    /// Row i (1-based) is placed at y = 140 + (-85) * (i - 1), so row 1 sits at 140 and row 3 at
    /// -30.
    /// </summary>
    private const float m_fMailStartY = 140.0f;
    private const float m_fMailOffsetY = -85.0f;
    /// <summary>
    /// Attachment i (1-based) is placed at x = -150 + 130 * (i - 1), so the first sits at -150 and
    /// the third at 110.
    /// </summary>
    private const float m_fAffixStartX = -150.0f;
    private const float m_fAffixOffsetX = 130.0f;

    public static MailUI m_Instance = null;
    /// <summary>
    /// -1 means nothing is selected; the delete and collect handlers ignore clicks while it holds
    /// -1.
    /// </summary>
    private int m_iSelectMailID = -1;

    public int SELECT_MAIL_ID
    {
        get { return m_iSelectMailID; }
        set { m_iSelectMailID = value; }
    }
    /// <summary>
    /// Fetched lazily from UIMgr by the panel name "Panel_Mail". The "as" cast yields null if that
    /// panel's component is not a MailUI.
    /// </summary>
    public static MailUI Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = Singleton<UIMgr>.Instance.GetPanelComponent("Panel_Mail") as MailUI;
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Caches every child control by hierarchy path, so renaming or moving a child in the prefab
    /// makes the matching FindChild lookup fail here. It also wires the button callbacks.
    /// </summary>
    protected override void V_Init()
    {
        base.V_Init();

        m_dicMail = new Dictionary<int, MailInfo>();

        // panel
        base.transform.GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Mail;
        // The list and attachment scroll panels get one depth above the main panel so they draw
        // over its background.
        base.transform.FindChild("Sprite_MailBg/Panel").GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Mail + 1;
        base.transform.FindChild("obj_Affix/Panel").GetComponent<UIPanel>().depth = Defines.Def_Panel_Depth.Mail + 1;
        
        UnityEngine.GameObject temp = null;

        #region Init Control
        // Both the background collider and the close button close the panel.
        temp = base.transform.FindChild("Sprite_Collider").gameObject;
        UIEventListener.Get(temp).onClick = onCloseBtClick;

        temp = base.transform.FindChild("Sprite_CloseBt").gameObject;
        UIEventListener.Get(temp).onClick = onCloseBtClick;

        m_lbMailID = base.transform.FindChild("Label_MailID").GetComponent<UILabel>();
        // String 5601 is a format string that receives the player's mailbox ID.
        m_lbMailID.text = string.Format(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5601), Singleton<MailDataMgr>.Instance.MYMAILBOXID);

        m_lbBottomTips = base.transform.FindChild("Sprite_BottomBg/Label").GetComponent<UILabel>();
        m_lbBottomTips.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5602);
        m_lbBottomTips.color = Defines.UIColor.colLightBack;

        m_lbNoMailTips = base.transform.FindChild("Sprite_InfoBg/Label_NoMailTips").GetComponent<UILabel>();
        m_lbNoMailTips.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5603);
        m_lbNoMailTips.color = Defines.UIColor.colLightBack;

        m_objDelBt = base.transform.FindChild("Sprite_DeleteBt").gameObject;
        UIEventListener.Get(m_objDelBt).onClick = onDelBtClick;

        m_objGetBt = base.transform.FindChild("Sprite_GetBt").gameObject;
        UIEventListener.Get(m_objGetBt).onClick = onGetBtClick;

        m_objGetDelBt = base.transform.FindChild("Sprite_GetDelBt").gameObject;
        UIEventListener.Get(m_objGetDelBt).onClick = onGetDelBtClick;

        m_objMailPanel = base.transform.FindChild("Sprite_MailBg/Panel").gameObject;
        m_objMailCreate = base.transform.FindChild("Sprite_MailBg/obj_Create").gameObject;
        m_objMailTemplate = base.transform.FindChild("Sprite_MailBg/Template").gameObject;
        
        m_objMailInfoBg = base.transform.FindChild("Sprite_InfoBg2").gameObject;
        m_lbMailTitle = base.transform.FindChild("Sprite_InfoBg2/Label_Title").GetComponent<UILabel>();
        m_lbMailContent = base.transform.FindChild("Sprite_InfoBg2/Label_Desc").GetComponent<UILabel>();
        m_objAffixBg = base.transform.FindChild("Sprite_InfoBg2/Sprite_Item").gameObject;
        m_spAffixIcon = m_objAffixBg.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
        m_lbAffixNum = m_objAffixBg.transform.FindChild("Sprite_Num").GetComponent<UILabel>();
        m_lbAffixNum.color = Defines.UIColor.colYellowBtOL;

        m_lbMailTime = base.transform.FindChild("Label_Time").GetComponent<UILabel>();

        m_objAffix = base.transform.FindChild("obj_Affix").gameObject;
        m_objAffixPanel = m_objAffix.transform.FindChild("Panel").gameObject;

        m_objAffixTemplate = m_objAffix.transform.FindChild("Template").gameObject;
        m_objAffixCreate = m_objAffix.transform.FindChild("obj_Create").gameObject;

        #endregion        
    }
    protected override void V_OnDestroy()
    {
        base.V_OnDestroy();
    }
    /// <summary>
    /// Makes the panel visible, then hides the detail area by passing -1 before the list is filled.
    /// </summary>
    public void Show()
    {
        SetVisible(true);

        updateMailInfo(-1);

        // The first Show, and any Show 10 seconds or more after the last query, asks the server
        // for data; the list is then built when the reply reaches UpdateUI(-1). Otherwise the list
        // is rebuilt at once from cached data.
        if (m_bSynData == true)
        {
            SendQueryMailInfo();
            m_bSynData = false;
        }
        else
        {
            m_dicMail.Clear();
            updateMailList();
        }
    }
    /// <summary>
    /// Clears the selection so a later Show cannot act on a stale mail, then asks MailDataMgr to
    /// recompute its red point after the panel closes.
    /// </summary>
    public void Hide()
    {
        SELECT_MAIL_ID = -1;

        SetVisible(false);

        Singleton<MailDataMgr>.Instance.UpdateRedPoint();
    }
    /// <summary>
    /// Called only by name through Invoke in SendQueryMailInfo, so renaming it silently stops the
    /// 10-second re-query.
    /// </summary>
    private void SetMailUpdateTime()
    {
        m_bSynData = true;
    }

    #region UI Event
    /// <summary>
    /// Hides the detail area as well, so it starts hidden the next time the panel opens.
    /// </summary>
    private void onCloseBtClick(UnityEngine.GameObject obj)
    {
        m_objMailInfoBg.SetActive(false);

        Hide();

        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    private void onDelBtClick(UnityEngine.GameObject obj)
    {
        if (SELECT_MAIL_ID == -1)
        {
            return;
        }

        SendDelMail(SELECT_MAIL_ID);

        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    /// <summary>
    /// Type 0 asks to collect the attachments and keep the mail.
    /// </summary>
    private void onGetBtClick(UnityEngine.GameObject obj)
    {
        if (SELECT_MAIL_ID == -1)
        {
            return;
        }

        SendGetMail(SELECT_MAIL_ID, 0);

        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    /// <summary>
    /// Type 1 asks to collect the attachments and delete the mail; SendGetMail removes the mail
    /// locally before it sends the request.
    /// </summary>
    private void onGetDelBtClick(UnityEngine.GameObject obj)
    {
        if (SELECT_MAIL_ID == -1)
        {
            return;
        }

        SendGetMail(SELECT_MAIL_ID, 1);

        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }
    #endregion

    /// <summary>
    /// Rebuilds one row per mail in MailDataMgr order and registers each row in m_dicMail by mail
    /// ID. Rows left over from a longer earlier list are parked again.
    /// </summary>
    private void updateMailList()
    {
        if (m_objMailPanel == null ||
            m_objMailTemplate == null ||
            m_objMailCreate == null)
        {
            return;
        }

        m_dicMail.Clear();

        // Scrolls back to the top and zeroes the clip offset, so a rebuilt list never opens partly
        // scrolled.
        m_objMailPanel.GetComponent<UIScrollView>().ResetPosition();
        m_objMailPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, 0.0f);
        m_objMailPanel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

        int iMailCnt = Singleton<MailDataMgr>.Instance.MailCount;
        // With no mails, the list is hidden and the no-mail tip (5603) is shown. With mails, the
        // same label gets string 5605 instead.
        if (iMailCnt <= 0)
        {
            #region Init Mail UI
            m_lbBottomTips.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5602);
            m_lbNoMailTips.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5603);
            m_objMailPanel.SetActive(false);
            m_objMailInfoBg.SetActive(false);
            #endregion
            return;
        }
        else
        {
            #region Init Mail UI
            m_lbBottomTips.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5602);
            m_lbNoMailTips.text = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5605);
            m_objMailInfoBg.SetActive(false);
            m_objMailPanel.SetActive(true);
            #endregion
        }

        int iCurrentendMailCnt = iMailCnt;
        // Total pooled rows: those currently shown under the panel plus those parked under the
        // holder.
        int iCurrentChildCnt = m_objMailPanel.transform.childCount + m_objMailCreate.transform.childCount;

        StringBuilder strName = new StringBuilder();

        // Up to four rows fit without scrolling, so dragging is switched off until a fifth mail
        // appears.
        if (iCurrentendMailCnt <= 4)
        {
            m_objMailPanel.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            m_objMailPanel.GetComponent<UIScrollView>().enabled = true;
        }

        int i = 1;
        for (; i <= iCurrentendMailCnt; ++i)
        {
            strName.Length = 0;
            strName.Append("Template");
            strName.Append(i.ToString());

            UnityEngine.GameObject tempObj = null;

            bool bInstantiate = false;
            // Relies on the rows already under the panel being named Template1..childCount. The
            // rows past that number are looked up in the holder, and only when both pools run out
            // is a new row cloned.
            if (i <= m_objMailPanel.transform.childCount)
            {
                tempObj = m_objMailPanel.transform.FindChild(strName.ToString()).gameObject;
            }
            else if (i <= iCurrentChildCnt)
            {
                tempObj = m_objMailCreate.transform.FindChild(strName.ToString()).gameObject;
            }
            else
            {
                // A clone gets a fresh MailInfo component, which is set up with SetMailUI; pooled
                // rows already have one and are refreshed through UpdateUI.
                tempObj = Instantiate(m_objMailTemplate) as UnityEngine.GameObject;
                tempObj.AddComponent<MailInfo>();
                bInstantiate = true;
            }

            if (tempObj == null)
            {
                Debug.Log("Instantiate Template error");
                return;
            }

            // Each row is moved or kept under the panel, renamed to its index and placed by the
            // layout formula. For example, i = 2 gives y = 55.
            float fY = m_fMailStartY + (m_fMailOffsetY * (i - 1));
            tempObj.name = strName.ToString();
            tempObj.transform.parent = m_objMailPanel.transform;
            tempObj.transform.localScale = Vector3.one;
            tempObj.transform.localPosition = new Vector3(0.0f, fY, 0.0f);
            
            tempObj.SetActive(true);

            // If MailDataMgr has no mail at this index, the row stays visible but unbound and is
            // left out of m_dicMail.
            Mail mail = Singleton<MailDataMgr>.Instance.GetMail(i - 1);
            if (mail == null)
            {
                continue;
            }

            if (bInstantiate == true)
            {
                tempObj.GetComponent<MailInfo>().SetMailUI(i - 1, mail.m_iMailID, tempObj, this);
            }
            else
            {
                tempObj.GetComponent<MailInfo>().UpdateUI(i - 1, mail.m_iMailID, tempObj, this);
            }

            m_dicMail.Add(mail.m_iMailID, tempObj.GetComponent<MailInfo>());
        }
        
        // The child count is read once before the loop, because each row moved to the holder
        // lowers the live count. For example, with 6 rows shown and 4 mails, i is 5 here, so
        // Template5 and Template6 are hidden and parked.
        int iPanelChildCnt = m_objMailPanel.transform.childCount;
        while (iPanelChildCnt >= i)
        {
            strName.Length = 0;
            strName.Append("Template");
            strName.Append(i.ToString());

            UnityEngine.GameObject tempObj = m_objMailPanel.transform.FindChild(strName.ToString()).gameObject;
            tempObj.SetActive(false);
            tempObj.transform.parent = m_objMailCreate.transform;

            ++i;
        }
    }
    /// <summary>
    /// Lays out the attachments of the given mail in a horizontal strip, using the same pool, clone
    /// and park steps as the mail list. updateMailInfo calls it only when a mail has more than one
    /// attachment.
    /// </summary>
    private void updateAffixList(int iMailID)
    {
        if (m_objAffixPanel == null ||
            m_objAffixTemplate == null ||
            m_objAffixCreate == null)
        {
            return;
        }

        Mail mail = Singleton<MailDataMgr>.Instance.GetMailByID(iMailID);

        // An unknown mail ID yields -1, which hides the strip and leaves the existing slots
        // untouched.
        int iMailAffixCnt = mail == null ? -1 : mail.m_iAttachment.Length;
        if (iMailAffixCnt == -1)
        {
            #region Init Affix UI
            m_objAffixPanel.SetActive(false);
            #endregion
            return;
        }
        else
        {
            #region Init Affix UI
            m_objAffixPanel.SetActive(true);
            #endregion
        }

        int iCurrentendMailCnt = iMailAffixCnt;
        int iCurrentChildCnt = m_objAffixPanel.transform.childCount + m_objAffixCreate.transform.childCount;

        StringBuilder strName = new StringBuilder();

        // Up to three attachments fit in the strip, so scrolling is enabled only from four upward.
        if (iCurrentendMailCnt <= 3)
        {
            m_objAffixPanel.GetComponent<UIScrollView>().enabled = false;
        }
        else
        {
            m_objAffixPanel.GetComponent<UIScrollView>().enabled = true;
        }

        int i = 1;
        for (; i <= iCurrentendMailCnt; ++i)
        {
            strName.Length = 0;
            strName.Append("Template");
            strName.Append(i.ToString());

            UnityEngine.GameObject tempObj = null;

            bool bInstantiate = false;
            if (i <= m_objAffixPanel.transform.childCount)
            {
                tempObj = m_objAffixPanel.transform.FindChild(strName.ToString()).gameObject;
            }
            else if (i <= iCurrentChildCnt)
            {
                tempObj = m_objAffixCreate.transform.FindChild(strName.ToString()).gameObject;
            }
            else
            {
                tempObj = Instantiate(m_objAffixTemplate) as UnityEngine.GameObject;
                tempObj.AddComponent<AffixInfo>();
                bInstantiate = true;
            }

            if (tempObj == null)
            {
                Debug.Log("Instantiate Template error");
                return;
            }


            float fX = m_fAffixStartX + (m_fAffixOffsetX * (i - 1));
            tempObj.name = strName.ToString();
            tempObj.transform.parent = m_objAffixPanel.transform;
            tempObj.transform.localScale = Vector3.one;
            tempObj.transform.localPosition = new Vector3(fX, 0.0f, 0.0f);

            tempObj.SetActive(true);

            // Each slot receives its attachment index and the owning mail ID; new clones are set
            // up with SetMailUI and reused slots with UpdateUI.
            if (bInstantiate == true)
            {
                tempObj.GetComponent<AffixInfo>().SetMailUI(i - 1, mail.m_iMailID, tempObj, this);
            }
            else
            {
                tempObj.GetComponent<AffixInfo>().UpdateUI(i - 1, mail.m_iMailID, tempObj, this);
            }
        }

        // Parks the extra slots left over from a mail with more attachments, as the mail list
        // does.
        int iPanelChildCnt = m_objAffixPanel.transform.childCount;
        while (iPanelChildCnt >= i)
        {
            strName.Length = 0;
            strName.Append("Template");
            strName.Append(i.ToString());

            UnityEngine.GameObject tempObj = m_objAffixPanel.transform.FindChild(strName.ToString()).gameObject;
            tempObj.SetActive(false);
            tempObj.transform.parent = m_objAffixCreate.transform;

            ++i;
        }
    }
    /// <summary>
    /// Fills the detail area for one mail and chooses which action buttons show. Passing -1, or an
    /// ID that MailDataMgr cannot find, hides the labels, all attachment views and all three
    /// buttons.
    /// </summary>
    private void updateMailInfo(int iMailID)
    {
        StringBuilder strContent = new StringBuilder();

        Mail mail = Singleton<MailDataMgr>.Instance.GetMailByID(iMailID);
        if (iMailID == -1 || mail == null)
        {
            m_lbMailTitle.gameObject.SetActive(false);
            m_lbMailContent.gameObject.SetActive(false);
            m_lbMailTime.gameObject.SetActive(false);
            
            m_objAffixBg.SetActive(false);
            m_objAffixPanel.SetActive(false);

            m_objDelBt.SetActive(false);
            m_objGetBt.SetActive(false);
            m_objGetDelBt.SetActive(false);

            m_objAffix.SetActive(false);

            return;
        }
        else
        {
            strContent.Length = 0;

            m_lbMailTitle.gameObject.SetActive(true);
            m_lbMailContent.gameObject.SetActive(true);
            m_lbMailTime.gameObject.SetActive(true);

            m_lbMailTitle.text = mail.m_strTitle;
            m_lbMailTime.text = mail.m_dateTime;

            // A null attachment array counts as zero attachments.
            int iAffixCnt = mail.m_iAttachment == null ? 0 : mail.m_iAttachment.Length;

            if (iAffixCnt <= 0)
            {
                m_lbMailContent.text = mail.m_strContent;
                m_lbMailContent.color = Defines.UIColor.colLabelSetBlue;
            }
            else
            {
                // The body is followed by a list of attachments in NGUI colour tags, where [-]
                // restores the earlier colour. For example, two attachments A x3 and B x1 give:
                // body, "A 3", tip "!", ",", "B 1", tip "!", ".". Each entry's item ID and count
                // come from index 0 and 1 of its attachment pair.
                m_lbMailContent.color = Defines.UIColor.colDeepBack;

                string strTip1 = Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5604);

                strContent.Append(mail.m_strContent);

                for (int i = 0; i < iAffixCnt; ++i)
                {
                    int iAffixId = mail.m_iAttachment[i][0];
                    int iAffixNum = mail.m_iAttachment[i][1];
                    
                    string strName = Singleton<CSVLoadMgr>.Instance.m_ItemCsv.GetItemName(iAffixId);

                    strContent.Append("[ff7a19]" + strName);
                    strContent.Append(" ");
                    strContent.Append(iAffixNum + "[-]");

                    strContent.Append("[248bdb]" + strTip1 + "![-]");
                    if (i + 1 < iAffixCnt)
                    {
                        strContent.Append("[248bdb],[-]");
                    }
                }

                strContent.Append("[248bdb].[-]");

                m_lbMailContent.text = strContent.ToString();
            }

            // Only Delete is offered when there is nothing to collect or the read state equals 2.
            // Otherwise Collect and Collect-and-delete are shown and Delete is hidden.
            if (iAffixCnt <= 0 || mail.m_btReadState == 2)
            {
                m_objDelBt.SetActive(true);
                m_objGetBt.SetActive(false);
                m_objGetDelBt.SetActive(false);
            }
            else
            {
                m_objDelBt.SetActive(false);
                m_objGetBt.SetActive(true);
                m_objGetDelBt.SetActive(true);
            }

            // With no attachments, every attachment view is hidden. With one, the single icon slot
            // shows its small icon and count. With two or more, the scroll strip is reset to its
            // start and rebuilt by updateAffixList.
            if (iAffixCnt <= 0)
            {
                #region 附件
                m_objAffixBg.SetActive(false);
                m_objAffixPanel.SetActive(false);

                m_objAffix.SetActive(false);
                #endregion
            }
            else if (iAffixCnt == 1)
            {
                #region 附件
                m_objAffixBg.SetActive(true);
                m_objAffixPanel.SetActive(false);

                m_objAffix.SetActive(false);

                int iAffixId = mail.m_iAttachment[0][0];
                int iAffixNum = mail.m_iAttachment[0][1];

                string strIconName = Singleton<CSVLoadMgr>.Instance.m_ItemCsv.GetSmallIconName(iAffixId);

                Singleton<AtlasMaster>.Instance.AssignSprite(m_spAffixIcon, strIconName);
                m_lbAffixNum.text = iAffixNum.ToString();
                #endregion
            }
            else
            {
                m_objAffixPanel.GetComponent<UIScrollView>().ResetPosition();
                m_objAffixPanel.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                m_objAffixPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0.0f, 0.0f);

                m_objAffix.SetActive(true);
                m_objAffixBg.SetActive(false);
                updateAffixList(iMailID);            
            }
        }
    }

    #region Send Mail
    /// <summary>
    /// Schedules the 10-second reset of m_bSynData before it sends the query.
    /// </summary>
    private void SendQueryMailInfo()
    {
        Invoke("SetMailUpdateTime", 10f);
        Singleton<MailDataMgr>.Instance.SendQueryMailData();
    }
    /// <summary>
    /// Removes the selected mail from local data and refreshes the list and detail at once, without
    /// waiting for the server.
    /// </summary>
    private void SendDelMail(int iMailID)
    {
        Singleton<MailDataMgr>.Instance.DelMail(SELECT_MAIL_ID);
        Singleton<MailDataMgr>.Instance.SendDelMail(SELECT_MAIL_ID);

        updateMailInfo(-1);
        updateMailList();
    }
    /// <summary>
    /// For type 1, the mail is dropped locally and the UI refreshed before the request is sent. For
    /// type 0, the view changes only when the reply reaches UpdateUI with this mail's ID.
    /// </summary>
    private void SendGetMail(int iMailID, int iGetType)
    {
        if (iGetType == 1)
        {
            Singleton<MailDataMgr>.Instance.DelMail(SELECT_MAIL_ID);

            updateMailInfo(-1);
            updateMailList();
        }

        Singleton<MailDataMgr>.Instance.SendGetAttachment(iMailID, iGetType);
    }
    public void SendReadMail(int iMailID)
    {
        Singleton<MailDataMgr>.Instance.SendReaderMail(iMailID);
    }
    #endregion
    #region 接受网络消息

    /// <summary>
    /// Entry point for server replies. It does nothing unless the game is in the OnMiddleUI state
    /// and the panel is active. It closes the mail loading indicator, then rebuilds the whole list
    /// for -1, or refreshes one row's attachment state and redraws that mail's detail.
    /// </summary>
    public void UpdateUI(int iMailID = -1)
    {
        if (gameInfo.getInstance().CurrentState != gameConfig.GameState.OnMiddleUI)
        {
            return;
        }


        if (gameObject.activeSelf == false)
        {
            return;
        }

        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Mail);

        if (iMailID == -1)
        {
            updateMailList();
        }
        else
        {
            if (m_dicMail.ContainsKey(iMailID) == true)
            {
                m_dicMail[iMailID].UpdateAffixState();
            }

            updateMailInfo(iMailID);
        }
    }
    #endregion
}
