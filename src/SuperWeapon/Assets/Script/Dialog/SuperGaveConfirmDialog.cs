/*
 * Confirms gifting a super weapon item to another player. InitLableText records the recipient's
 * nickname and mail id, loads the item currently selected in GaveDialog with the typed count into
 * two parallel lists, and fills the description label. The OK button sends those lists through
 * ItemDataMgr, and HandleGaveReally clears them, refreshes GaveDialog, shows a success tip and
 * hides the dialog. The shared Instance is looked up once from UIMgr by panel path and then
 * cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperGaveConfirmDialog : UIBase {
	private static SuperGaveConfirmDialog _instance = null;
	public static SuperGaveConfirmDialog Instance
	{
		get
		{
			if(_instance == null)
				_instance = Singleton<UIMgr>.Instance.GetPanelComponent("SuperWeaponUI/GaveDialog/GaveConfirmDialog") as SuperGaveConfirmDialog;
			return _instance;
		}
	}

	private UISprite Sprite_Bg;
	private GameObject Button_Close;
	private UISprite Sprite_Title;
	private UILabel Label_Desc;
	private GameObject Button_Ok;
	private GameObject Button_Cancle;

	private int emailID;
	private string nickName;
	private List<int> itemid = new List<int>();
	private List<int> itemCount = new List<int>();

	protected override void V_Init ()
	{			
		base.V_Init ();

		Sprite_Title = Util.Get<UISprite>(this.transform,"Sprite_Title");
		Label_Desc = Util.Get<UILabel>(this.transform,"Label_Desc");
		Button_Close = Util.Child(this.transform,"Button_Close");
		Button_Ok = Util.Child(this.transform,"Button_Ok");
		Button_Cancle = Util.Child(this.transform,"Button_Cancle");
		UIEventListener.Get(Button_Close).onClick = OnCloseDialog;
		UIEventListener.Get(Button_Ok).onClick = OnGaveReally;
		UIEventListener.Get(Button_Cancle).onClick = OnCloseDialog;
	}

	void OnGaveReally(GameObject go)
	{
		// A null or empty nickname stops here with tip 1015, so nothing is sent and the pending
		// lists stay as they were.
		if(nickName == null || nickName == string.Empty)
		{
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(1015));
			return;
		}
		
		// Both lists go out as parallel arrays, which InitLableText fills with exactly one entry
		// each. The dialog stays open; only HandleGaveReally hides it.
		Singleton<ItemDataMgr>.Instance.SendFreeGive(emailID,itemid.ToArray(),itemCount.ToArray());
		
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
	}

	public void HandleGaveReally()
	{
		// Clearing the lists first means a later OK cannot resend the same item before
		// InitLableText runs again.
		itemid.Clear();
		itemCount.Clear();
		GaveDialog.Instance.InitUI(GaveDialog.Instance._currentId);
		TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(5660));
		this.SetVisible(false);
	}

	public void InitLableText(string number,string surperName,string NickName,int mailId,int nordetiaID)
	{
		this.nickName = NickName;
		this.emailID = mailId;		
		itemid.Clear();
		itemCount.Clear();
		// The item id comes from GaveDialog's current selection, not from the arguments.
		itemid.Add(Util.GetSuperWeaponItemIDByID(GaveDialog.Instance._currentId));
		// Text that is not a number, including an empty string, makes int.Parse throw before the
		// label is updated.
		itemCount.Add(int.Parse(number));
		string desc =string.Format(Util.LoadStringCsvFromDict(5650),number,surperName,NickName,mailId,nordetiaID);
		Label_Desc.text = desc;
	}
	public void Show()
	{
		SetVisible(true);
	}
	
	void OnCloseDialog(GameObject go)
	{		
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		Hidden();
	}

	public void Hidden()
	{
		SetVisible(false);
	}

}
