/*
 * Runs the sell panel for one super weapon inside the SuperWeaponUI window. InitSaleUI stores the
 * weapon id and fills the icon, owned count and description. Edits to the input box are clamped
 * and priced by OnSaleCountChanged, and OnSellItem sends the sell request to ItemDataMgr.
 * HandleSellItem refreshes the owned count after a sale, but only while the panel is open in the
 * middle scene. The Label_Count text is the owned count that the other methods parse back for
 * clamping.
 */
using UnityEngine;
using System;
public class SaleDialog : UIBase {

	private static SaleDialog _instance = null;
	public static SaleDialog Instance
	{
		get
		{
			if(_instance==null)
			{
				_instance = Singleton<UIMgr>.Instance.GetPanelComponent("SuperWeaponUI/SaleDialog") as SaleDialog;
			}
			return _instance;
		}
	}

	private UISprite Sprite_Bg;
	private UISprite Sprite_IconBg; 
	private UISprite Sprite_Icon;
	private UILabel Label_Count;
	private UISprite Sprite_CountBg;
	private UIInput Input_SaleCount;
	private UISprite Sprite_SaleCount;
	private UILabel Label_SaleDesc;
	private UILabel Label_SaleCoin;
	private UISprite Sprite_SaleCoin;
	private GameObject Button_Sale;
	private GameObject Button_Cancle;
	private GameObject Button_SaleAll;
	private int _currentId;

	protected override void V_Init ()
	{			
		base.V_Init ();
		Sprite_Bg = Util.Get<UISprite>(this.transform,"Sprite_Bg");
		Sprite_IconBg = Util.Get<UISprite>(this.transform,"Sprite_IconBg");
		Sprite_Icon = Util.Get<UISprite>(this.transform,"Sprite_Icon");
		Label_Count = Util.Get<UILabel>(this.transform,"Label_Count");
		Sprite_CountBg = Util.Get<UISprite>(this.transform,"Sprite_CountBg");
		Input_SaleCount = Util.Get<UIInput>(this.transform,"Input_SaleCount");
		Sprite_SaleCount = Util.Get<UISprite>(this.transform,"Sprite_SaleCount");
		Label_SaleDesc = Util.Get<UILabel>(this.transform,"Label_SaleDesc");
		Label_SaleCoin = Util.Get<UILabel>(this.transform,"Label_SaleCoin");
		Sprite_SaleCoin = Util.Get<UISprite>(this.transform,"Sprite_SaleCoin");
		Button_Sale = Util.Child(this.transform,"Button_Sale");
		Button_Cancle = Util.Child(this.transform,"Button_Cancle");
		Button_SaleAll = Util.Child(this.transform,"Button_SaleAll");
		UIEventListener.Get(Button_Sale).onClick = OnSellItem;
		UIEventListener.Get(Button_Cancle).onClick = Cancel;
		UIEventListener.Get(Button_SaleAll).onClick = OnSellAll;
		EventDelegate.Add(Input_SaleCount.onChange,OnSaleCountChanged);

	
	}

	/// <summary>
	/// Must run before the panel is used, since every later handler reads _currentId.
	/// </summary>
	public void InitSaleUI(int id)
	{
		SuperWeaponUI.Instance.ChangeTitleName(SuperState.Sale);
		_currentId = id;
		Singleton<AtlasMaster>.Instance.AssignSprite(Sprite_Icon,Util.GetSuperIconNameByID(id));
		Input_SaleCount.value = "0";
		Label_SaleCoin.text = "0";
		int itemId = Util.GetSuperWeaponItemIDByID(id);
		Singleton<ItemDataMgr>.Instance.GetItemCount(itemId);
		Label_Count.text = Singleton<ItemDataMgr>.Instance.GetItemCount(itemId).ToString();
		Label_Count.color = Defines.UIColor.colYellowBtOL;
		// The description string from dictionary entry 5653 is filled with the weapon's name and
		// its sell price per item.
		Label_SaleDesc.text = string.Format(Util.LoadStringCsvFromDict(5653),Util.GetSuperChineseNameByID(id),Util.GetSuperSellPriceByID(id));
	}

	/// <summary>
	/// An empty input, or owning none of the item, resets both the input and the coin label to "0".
	/// Otherwise the input is clamped to the owned count shown in Label_Count: owning 5 and typing
	/// 8 gives 5.
	/// </summary>
	private void OnSaleCountChanged()
	{
		int itemId = Util.GetSuperWeaponItemIDByID(_currentId);
		if(!string.IsNullOrEmpty(Input_SaleCount.value)&&Singleton<ItemDataMgr>.Instance.GetItemCount(itemId)>0)
		{	
			if(Convert.ToInt32(Input_SaleCount.value)>Convert.ToInt32(Label_Count.text))
				Input_SaleCount.value = Label_Count.text;	
			// Coin value is the sale count times the per-item sell price, scaled by 10000. For
			// example, 3 items at a price of 2 show 60000.
			Label_SaleCoin.text = ((int.Parse(Input_SaleCount.value) * Util.GetSuperSellPriceByID(_currentId))*10000f).ToString();
		}
		else
		{
			Input_SaleCount.value = "0";
			Label_SaleCoin.text = "0";
		}
	}

	void OnSellAll(GameObject go)
	{
		// Copies the owned count into the input and relies on OnSaleCountChanged to reprice it.
		Input_SaleCount.value = Label_Count.text;
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
	}

	/// <summary>
	/// Returns to the main super weapon dialog and title instead of closing the whole window.
	/// </summary>
	void Cancel(GameObject go)
	{
		SuperWeaponDialog.Instance.Show();
		SuperWeaponUI.Instance.ChangeTitleName(SuperState.Main);
		SetVisible(false);
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
	}

	/// <summary>
	/// Unlike the parameterless Hide, this overload closes the parent SuperWeaponUI as well.
	/// </summary>
	public void Hide(GameObject go)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		SetVisible(false);
		SuperWeaponUI.Instance.Hide();
	}

	public void Hide()
	{
		SetVisible(false);
	}

	public void OnSellItem (GameObject go)
	{

		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		if(Input_SaleCount.value!=null && Input_SaleCount.value!="0")
		{
			int saleCount = int.Parse(Input_SaleCount.value);
			int count = int.Parse(Label_Count.text);
			// The sale count is clamped a second time against the displayed owned count before the
			// request is sent.
			if(saleCount>count)
				saleCount = count;
			Singleton<ItemDataMgr>.Instance.SendSell(Util.GetSuperWeaponItemIDByID(_currentId),saleCount);
		}
		else
		{
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(5655));
		}
	}

	public void HandleSellItem()
	{
		if(gameInfo.getInstance().MiddleScene!=null && gameObject.activeSelf)
		{
			int itemId = Util.GetSuperWeaponItemIDByID(_currentId);
			Label_Count.text = Singleton<ItemDataMgr>.Instance.GetItemCount(itemId).ToString();
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(5659));
		}
	}

	public void Show()
	{
		SetVisible(true);
	}
}
