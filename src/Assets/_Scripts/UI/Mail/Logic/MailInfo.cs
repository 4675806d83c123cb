/*
 * Binds one row of the mail list to a Mail record held by MailDataMgr. SetMailUI must run first:
 * it finds the row's sprites and labels under the given object, fills them through UpdateUI, and
 * hooks the click. Clicking a row selects it on the parent MailUI, marks the mail read, refreshes
 * the parent and sends a read request.
 */
using UnityEngine; 

public class MailInfo : UIBase
{
	//邮件管理器
	protected MailUI m_parent;
			
	//UI组件控件
	UISprite m_spReadState;							//阅读状态
	UISprite m_spAffixState;						//附件状态
	
	UILabel m_lbTitle;								//邮件主题
	UILabel m_lbTime;								//邮件时间
	
	//内部数据
	int m_iMailIdx = 0;								//邮件的序号
	/// <summary>
	/// Later lookups in UpdateAffixState and the click handler use this ID, not the index.
	/// </summary>
	int m_iMailID = 0;								//邮件的ID
	
	public void SetMailUI(int iIdx,int iMailID,GameObject obj,MailUI parent)
	{
		m_spReadState = obj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
		m_spAffixState = obj.transform.FindChild("Sprite_Affix").GetComponent<UISprite>();
		m_lbTitle = obj.transform.FindChild("Sprite_Title/Label_Title").GetComponent<UILabel>();					
		m_lbTime = obj.transform.FindChild("Sprite_Title/Label_Time").GetComponent<UILabel>();	
		UpdateUI(iIdx,iMailID,obj,parent);												
		
		UIEventListener.Get(obj).onClick = onMailClick;
	}
	
	public void UpdateUI(int iIdx,int iMailID,GameObject obj,MailUI parent)
	{
		m_iMailIdx = iIdx;
		m_iMailID = iMailID;
		m_parent = parent;
		
		// The index lookup is tried first, then the ID; if neither finds the mail, the labels keep
		// their previous text.
		Mail mail = Singleton<MailDataMgr>.Instance.GetMail(iIdx);
		if(mail==null)
		{
			//按照邮件ID查找
			mail = Singleton<MailDataMgr>.Instance.GetMailByID(iMailID);
		}
		if(mail==null)
		{
			return;
		}
		
		//设置标题
		m_lbTitle.text = mail.m_strTitle;
		//设置时间
		m_lbTime.text = mail.m_dateTime;
		//阅读状态
		if(mail.m_btReadState==0)
		{
			Singleton<AtlasMaster>.Instance.AssignSprite(m_spReadState, "email-imag-close",true);
		}
		else
		{
			Singleton<AtlasMaster>.Instance.AssignSprite(m_spReadState, "email-imag-open",true);
		}	
		
		//附件是否存在
		UpdateAffixState();
		
	}
	
	public void UpdateAffixState()
	{		
		Mail mail = Singleton<MailDataMgr>.Instance.GetMailByID(m_iMailID);
		
		// State 2 gets the "email-xin-black" sprite and every other state gets "xin". The icon is
		// then shown only if the attachment array is non-null and its first entry is non-empty.
		if( mail.m_btReadState==2)
		{
			Singleton<AtlasMaster>.Instance.AssignSprite(m_spAffixState, "email-xin-black",true);	
		}
		else
		{
			Singleton<AtlasMaster>.Instance.AssignSprite(m_spAffixState, "xin",true);	
		}
		

		if(mail.m_iAttachment == null || mail.m_iAttachment[0].Length<=0)
		{
			//没有附件
			m_spAffixState.gameObject.SetActive(false);
		}
		else
		{
			m_spAffixState.gameObject.SetActive(true);
		}
		
	}
	
	void onMailClick(GameObject obj)
	{
		//播放音义
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
		
		if(null == m_parent)
		{return;}
		
		//相同邮件无需刷新
		if(m_parent.SELECT_MAIL_ID == m_iMailID)
		{return;}
		
		MailUI.Instance.m_objMailInfoBg.SetActive(true);
		
		//更新当前选择的邮件的ID
		m_parent.SELECT_MAIL_ID = m_iMailID;
		
		//更新阅读状态
		Mail mail = Singleton<MailDataMgr>.Instance.GetMailByID(m_iMailID);
		// Only state 0 is moved to 1, so a mail already in state 2 keeps that state.
		if(mail!=null && mail.m_btReadState==0)
		{
			Singleton<MailDataMgr>.Instance.UpdateReadState(m_iMailID,1);
		}
		Singleton<AtlasMaster>.Instance.AssignSprite(m_spReadState, "email-imag-open",true);
		
		m_parent.UpdateUI(m_iMailID);
		
		//发送协议
		m_parent.SendReadMail(m_iMailID);
	}
}
