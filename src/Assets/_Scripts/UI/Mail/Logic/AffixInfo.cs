/*
 * Shows one mail attachment slot as an item icon and count, read from the mail found by ID;
 * SetMailUI finds the two child widgets once, then UpdateUI can refresh the slot.
 */
using UnityEngine; 

public class AffixInfo : UIBase
{
	//邮件管理器
	protected MailUI m_parent;
	//UI组件控件
	private UISprite m_spIcon;
	private UILabel m_lbNum;
	//内部数据
	int m_iAffixIdx = 0;								//附件的序号
	int m_iMailID = 0;								//邮件的ID	
	
	public void SetMailUI(int iIdx,int iMailID,GameObject obj,MailUI parent)
	{
		m_spIcon = obj.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
		m_lbNum = obj.transform.FindChild("Sprite_Num").GetComponent<UILabel>();										
		UpdateUI(iIdx,iMailID,obj,parent);												
	}
	
	public void UpdateUI(int iIdx,int iMailID,GameObject obj,MailUI parent)
	{
		m_iAffixIdx = iIdx;
		m_iMailID = iMailID;
		m_parent = parent;
		
		Mail mail = Singleton<MailDataMgr>.Instance.GetMailByID(iMailID);
		// With no mail for the ID, the index, ID and parent are still stored but icon and label
		// stay unchanged.
		if(mail == null)
		{
			return;
		}
		
		//物品ID，物品数量
		int iItemID = mail.m_iAttachment[iIdx][0];
		// Each attachment entry pairs item ID at index 0 with count at index 1.
		int iCount = mail.m_iAttachment[iIdx][1];
		
		//读取物品图标
		string iName = Singleton<CSVLoadMgr>.Instance.m_ItemCsv.GetSmallIconName(iItemID);
		Singleton<AtlasMaster>.Instance.AssignSprite(m_spIcon,iName,false);
		m_lbNum.text =  iCount.ToString();
		m_lbNum.color = Defines.UIColor.colYellowBtOL;
	}
}
