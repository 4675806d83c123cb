/*
 * Keeps the client's copy of the player's mail as a list of Mail records, keyed by mail ID, and
 * links it to the network layer, the mail UI and the mail red point. A request goes out through
 * the Send methods. SendQueryMailData and SendGetAttachment open a mail loading indicator, and the
 * Syn callbacks close it. SynMailData merges a batch of server messages into the list, updating
 * read state for known IDs and adding new ones. It then refreshes the UI and red point. Local
 * lookups, deletes and read-state updates all scan the list linearly and act on the first matching
 * ID.
 */
using UnityEngine;
using System.Collections.Generic;
using sg.gf.mina.Entity;
using MileZa.Net;
using System;

/// <summary>
/// Read state is stored in Mail.m_btReadState as a byte, so these values are compared after
/// casting.
/// </summary>
public enum emReadState
{ 
    em_TYPE_READER_NO = 0,  //未读
    em_TYPE_READER_YES,     //已读
}

public enum emMailType
{ 
	em_TYPE_MAIL_PERSONAL = 0,					//个人邮件
	em_TYPE_MAIL_SYSTEM,		                //系统邮件
}


/// <summary>
/// Plain record filled from a NetMsgVO by addMail; m_iMailID is the key every lookup in MailDataMgr
/// matches on.
/// </summary>
public class Mail
{
    public byte m_btReadState = (byte)emReadState.em_TYPE_READER_NO;
    public short m_stMailType = (byte)emMailType.em_TYPE_MAIL_PERSONAL;
    public int m_iMailID;
    public string m_strSender = string.Empty;
    public string m_strTitle = string.Empty;
    public string m_strContent = string.Empty;
    public string m_dateTime;
    /// <summary>
    /// GetAffixCount treats the length of the first row as the attachment count, and null as zero
    /// attachments.
    /// </summary>
    public int[][] m_iAttachment;
}
public class MailDataMgr : Singleton<MailDataMgr>
{
    private int m_iMyMailID = 0;
    
    /// <summary>
    /// Kept in arrival order; GetMail indexes directly into this order.
    /// </summary>
    private List<Mail> m_listMail = new List<Mail>();

    public MailDataMgr()
    {
        
    }

    public int MYMAILBOXID
    {
        // The mailbox ID is the logged-in user's ID.
        get { return gameInfo.getInstance().UserId; }
    }

    /// <summary>
    /// Only empties the list; the red point keeps its last value until UpdateRedPoint or
    /// SynMailData runs.
    /// </summary>
    public void Reset()
    {
        m_listMail.Clear();
    }

    /// <summary>
    /// Returns null when the list is empty or iIdx is at or past the count.
    /// </summary>
    public Mail GetMail(int iIdx)
    {
        if (m_listMail.Count <= 0) return null;
        if (iIdx >= m_listMail.Count) return null;

        return m_listMail[iIdx];
    }

    /// <summary>
    /// Returns the first mail with that ID, or null when none matches.
    /// </summary>
    public Mail GetMailByID(int iMailID)
    {
        if (m_listMail.Count <= 0) return null;

        for (int i = 0, max = m_listMail.Count; i < max; i++)
        {
            if (m_listMail[i].m_iMailID == iMailID)
            {
                return m_listMail[i];
            }
        }

        return null;
    }

    public int MailCount
    {
        get { return m_listMail.Count; }
    }

    /// <summary>
    /// Returns -1 when no mail has the ID, 0 when it has no attachment array, otherwise the first
    /// row's length; e.g. {{7,8,9},{1,1,2}} gives 3.
    /// </summary>
    public int GetAffixCount(int iMailID)
    {
        if (m_listMail.Count <= 0) return -1;

        for (int i = 0, max = m_listMail.Count; i < max; i++)
        {
            if (m_listMail[i].m_iMailID == iMailID)
            {
                return (m_listMail[i].m_iAttachment == null) ? 0 : m_listMail[i].m_iAttachment[0].Length;
            }
        }

        return -1;
    }

    /// <summary>
    /// Only the status changes for a mail already held; other fields from the server are ignored.
    /// </summary>
    private void updateMailData(NetMsgVO info)
    {
        for (int i = 0, max = m_listMail.Count; i < max; i++)
        {
            if (m_listMail[i].m_iMailID == info.custMsgId)
            {
                m_listMail[i].m_btReadState = info.status;
                break;
            }
        }
    }

    private void addMail(NetMsgVO info)
    {
        Mail mail = new Mail();

        mail.m_btReadState = info.status;
        mail.m_stMailType = info.type;
        mail.m_iMailID = info.custMsgId;
        mail.m_strSender = info.sender;
        mail.m_strTitle = info.title;
        mail.m_strContent = info.content;
        mail.m_dateTime = info.crtTime;

        // The array is assigned, not copied, so the Mail and the message share it.
        mail.m_iAttachment = info.attachment;

        m_listMail.Add(mail);
    }

    /// <summary>
    /// The break matters: after Remove the indices shift and the cached max is one too large.
    /// </summary>
    public void DelMail(int iMailID)
    {
        if (m_listMail.Count <= 0)
        {
            return;
        }
        for (int i = 0, max = m_listMail.Count; i < max; i++)
        {
            if (m_listMail[i].m_iMailID == iMailID)
            {
                m_listMail.Remove(m_listMail[i]);
                break;
            }
        }
    }

    /// <summary>
    /// iState is truncated to a byte.
    /// </summary>
    public void UpdateReadState(int iMailID, int iState)
    {
        if (m_listMail.Count <= 0)
        {
            return;
        }
        for (int i = 0, max = m_listMail.Count; i < max; i++)
        {
            if (m_listMail[i].m_iMailID == iMailID)
            {
                m_listMail[i].m_btReadState = (byte)iState;
                break;
            }
        }
    }

    private bool isMailExist(int iMailID)
    {
        if (m_listMail.Count <= 0) return false;

        for (int i = 0, max = m_listMail.Count; i < max; i++)
        {
            if (m_listMail[i].m_iMailID == iMailID)
            {
                return true;
            }
        }

        return false;
    }

    /*
     **是否找到未读邮件
    */
    private bool isHaveNewMail()
    {
        // True as soon as any held mail is unread.
        if (m_listMail.Count <= 0) return false;

        for (int i = 0, max = m_listMail.Count; i < max; i++)
        {
            if (m_listMail[i].m_btReadState == (int)emReadState.em_TYPE_READER_NO)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Recomputes the mail red point from the whole local list.
    /// </summary>
    public void UpdateRedPoint()
    {
        bool isHavePoint = isHaveNewMail();
        Singleton<RedPointMgr>.Instance.updateRedPoint(emRedPointModel.em_RED_POINT_MAIL, isHavePoint);
    }
    
    #region 邮件消息
    public void SendQueryMailData()
    {
        // The loading indicator stays up until SynMailData closes it.
        LoadingUI.Instance.ShowLoading(10f, LoadingTypeE.em_Type_Mail);
        NetMgr.GetSingletonPtr().sendQueryMailData();
    }

    public void SendReaderMail(int iMailID)
    {
        NetMgr.GetSingletonPtr().sendReaderMail(iMailID);
    }

    public void SendGetAttachment(int iMailID, int iGetType)
    {
        // The red point is recomputed from the list as it is now, before the server answers.
        LoadingUI.Instance.ShowLoading(0, LoadingTypeE.em_Type_Mail);
        UpdateRedPoint();
        NetMgr.GetSingletonPtr().sendGetAttachment(iMailID, iGetType);
    }

    public void SendDelMail(int iMailID)
    {
        // The red point is computed before the mail leaves the list, so a deleted unread mail
        // still counts until DelMail runs.
        UpdateRedPoint();
        NetMgr.GetSingletonPtr().sendDelMail(iMailID);
    }

    /// <summary>
    /// isNewMail looks only at this batch. For example, if one held mail is unread but every
    /// incoming message is read, the red point is set off.
    /// </summary>
    public void SynMailData(NetMsgVO[] mailInfo)
    {
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Mail);
        int mailCount = mailInfo.Length;

        bool isNewMail = false;
        for (int i = 0; i < mailCount; i++ )
        {
            NetMsgVO mailStruct = mailInfo[i];
            if (mailStruct.status == (byte)emReadState.em_TYPE_READER_NO)
            {
                isNewMail = true;
            }
            if (isMailExist(mailStruct.custMsgId))
            {
                updateMailData(mailStruct);
            }
            else
            {
                addMail(mailStruct);
            }
        }

        // After merging, the UI is refreshed with -1 rather than a single mail ID.
        MailUI.Instance.UpdateUI(-1);

        Singleton<RedPointMgr>.Instance.updateRedPoint(emRedPointModel.em_RED_POINT_MAIL, isNewMail);
    }


    /// <summary>
    /// Unlisted result codes only close the loading indicator. Failure tips are shown only in the
    /// OnMiddleUI state, but the success tip is shown in any state.
    /// </summary>
    public void SynGetMailAttachment(int iResult, int iID, int iState)
    {
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Mail);
        switch ((emMailAttachment)iResult)
        {
            case emMailAttachment.em_MAIL_ATTACHMENT_FAIL:
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5606), true);
                }
                break;
            case emMailAttachment.em_MAIL_ATTACHMENT_SUCCESS:
                 // On success the first mail with iID takes the server's state and only that
                 // mail's UI entry is refreshed. If none matches, nothing changes except the tip.
                 for (int i = 0, max = m_listMail.Count; i < max; i++)
                 {
                     if (m_listMail[i].m_iMailID == iID)
                     {
                         m_listMail[i].m_btReadState = (byte)iState;
                         MailUI.Instance.UpdateUI(iID);
                         break;
                     }
                 }
                TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5607), true);
                break;
            case emMailAttachment.em_MAIL_ATTACHMENT_NO_ITEM:
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5608), true);
                }
                break;
            case emMailAttachment.em_MAIL_ATTACHMENT_NUM_LESS:
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5609), true);
                }
                break;
            case emMailAttachment.em_MAIL_ATTACHMENT_GET_ALREADY:
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    TipDialogUI.Instance.ShowTip(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(5610), true);
                }
                break;
        }

    }
    #endregion


}
