/*
 * Drives one super weapon card. InitItem fills it for a weapon id, and its buttons use, give or
 * sell that weapon. Awake picks the buttons for the active scene: Use in the game scene, and Sale
 * and Give in the middle scene. Give and Sell open the matching dialog through SuperWeaponUI, then
 * pass on the weapon id. Use switches the game scene's special battery to the chosen weapon.
 */
using UnityEngine;

public class SuperWeapon : MonoBehaviour {

	protected UISprite Sprite_IconBg; 
	protected UISprite Sprite_Icon;
	protected GameObject Button_Sale;
	protected GameObject Button_Give;
	protected GameObject Button_Use;
	protected UISprite Sprite_Name;
	protected UILabel Label_Desc;
	protected UISprite Sprite_DescBg;
	public UILabel   Label_Count;
	protected UISprite Sprite_CountBg;
	private int _currentId;
	/// <summary>
	/// Owned count captured in InitItem; Give and Sell check this snapshot, while Use queries the
	/// live count.
	/// </summary>
	private int _owned;
	void Awake ()
	{
		Sprite_IconBg = Util.Get<UISprite>(this.transform,"Sprite_IconBg");
		Sprite_Icon = Util.Get<UISprite>(this.transform,"Sprite_Icon");
		Button_Sale = Util.Child(this.transform,"Button_Sale");
		Button_Give = Util.Child(this.transform,"Button_Give");
		Button_Use = Util.Child(this.transform,"Button_Use");
		Sprite_Name = Util.Get<UISprite>(this.transform,"Sprite_Name");
		Label_Desc = Util.Get<UILabel>(this.transform,"Label_Desc");
		Sprite_DescBg = Util.Get<UISprite>(this.transform,"Sprite_DescBg");
		Label_Count = Util.Get<UILabel>(this.transform,"Label_Count");
		Sprite_CountBg = Util.Get<UISprite>(this.transform,"Sprite_CountBg");
		UIEventListener.Get(Button_Sale).onClick = OnSellItems;
		UIEventListener.Get(Button_Give).onClick = OnGaveItems;
		UIEventListener.Get(Button_Use).onClick = OnUsedItems;

		if(gameInfo.getInstance().GameScene!=null)
		{
			Button_Use.SetActive(true);
			Button_Sale.SetActive(false);
			Button_Give.SetActive(false);
		}

		// Checked after the game-scene case, so if both scenes exist, the middle-scene button set
		// wins.
		if(gameInfo.getInstance().MiddleScene!=null)
		{
			Button_Use.SetActive(false);
			Button_Sale.SetActive(true);
			Button_Give.SetActive(true);
		}
	}

	void OnUsedItems(GameObject go)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		int itemId = Util.GetSuperWeaponItemIDByID(_currentId);
		if(Singleton<ItemDataMgr>.Instance.GetItemCount(itemId)<=0)
		{
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(5656));
			return;
		}
		
		// Id 1 selects the chaoneng battery and id 2 the zuantou battery; any other id falls back
		// to the normal battery.
		switch(_currentId)
		{
		case 1:						
			gameInfo.getInstance().GameScene.ChangeSpecialBattery(Defines.SpecialBatteryType.chaoneng);
			break;
		case 2:
			gameInfo.getInstance().GameScene.ChangeSpecialBattery(Defines.SpecialBatteryType.zuantou);
			break;
		default:			
			gameInfo.getInstance().GameScene.ChangeSpecialBattery(Defines.SpecialBatteryType.normal);
			break;
		}

		SuperWeaponUI.Instance.Hide();
	}

	void OnGaveItems(GameObject go)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		if(_owned <= 0)
		{
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(5656));
			return;
		}
		
		// The dialog is shown first, then filled with the weapon id.
		SuperWeaponUI.Instance.ShowGaveDialog();
		GaveDialog.Instance.InitUI(_currentId);
	}

	void OnSellItems(GameObject go)
	{
		MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
		if(_owned <= 0)
		{
			TipDialogUI.Instance.ShowTip(Util.LoadStringCsvFromDict(5656));
			return;
		}

		SuperWeaponUI.Instance.ShowSaleDialog();
		SaleDialog.Instance.InitSaleUI(_currentId);
	}

	void Update()
	{
	}

	public void InitItem(int id){
		// A weapon id with no item id leaves the card unchanged, including any id and count set by
		// an earlier call.
		if(Util.GetSuperWeaponItemIDByID(id) == 0){
			return;
		}

		_currentId = id;
		Singleton<AtlasMaster>.Instance.AssignSprite(Sprite_Icon,Util.GetSuperIconNameByID(id));
		Singleton<AtlasMaster>.Instance.AssignSprite(Sprite_Name,Util.GetSuperNameByID(id));
		// The description is indented with four full-width spaces.
		Label_Desc.text =  "　　　　" + Util.GetSuperDescByID(id);
		Label_Count.text = Singleton<ItemDataMgr>.Instance.GetItemCount(Util.GetSuperWeaponItemIDByID(id)).ToString();
		_owned = Singleton<ItemDataMgr>.Instance.GetItemCount(Util.GetSuperWeaponItemIDByID(id));
	}
}
