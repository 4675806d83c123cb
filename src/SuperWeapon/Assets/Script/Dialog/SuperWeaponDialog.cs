/*
 * Shows one card for each super weapon. V_Init hides the SuperWeaponItem template, and InitWeapon
 * clones it once for each weapon counted by HawkResource, lays the clones out in a row and gives
 * each one its 1-based index. Show refreshes every existing card through UpdateNumber. InitWeapon
 * is public and adds clones without removing earlier ones.
 */
using UnityEngine;


public class SuperWeaponDialog : UIBase {

	private static SuperWeaponDialog _instance = null;
	public static SuperWeaponDialog Instance
	{
		get
		{
			if(_instance == null)
				_instance = Singleton<UIMgr>.Instance.GetPanelComponent("SuperWeaponUI/SuperWeaponDialog") as SuperWeaponDialog;
			return _instance;
		}
	}

	private UISprite Sprite_Bg;
	private UISprite Sprite_Bg_little;
	private GameObject Items;
	private GameObject weaponItem;



	protected override void V_Init ()
	{			
		base.V_Init ();
		Sprite_Bg = Util.Get<UISprite>(this.transform,"Sprite_Bg");
		Sprite_Bg_little = Util.Get<UISprite>(this.transform,"Sprite_Bg_little");
		weaponItem = Util.Child(this.transform,"SuperWeaponItem");
		weaponItem.SetActive(false);
		Items = Util.Child(this.transform,"Items");
		InitWeapon();
	}

	public void InitWeapon()
	{
		// Scrolling is turned on only for more than two weapons. With two, the cards sit at x=50
		// and x=475.
		Items.GetComponent<UIScrollView>().enabled = Singleton<HawkResource>.Instance.GetSuperWeaponCount()>2 ? true : false;
		for(int i=1;i<Singleton<HawkResource>.Instance.GetSuperWeaponCount()+1;i++){

			GameObject go = Instantiate (weaponItem) as GameObject;
			if(go == null){
				// If a clone fails, the loop ends, and cards already created stay in place.
				return;
			}
			go.SetActive(true);
			go.transform.SetParent (Items.transform);
			// Cards are placed 425 units apart, so i=3 puts the card at 50+2*425=900.
			go.transform.localPosition = new Vector3(50+(i-1)*425,0,0);
			go.transform.localScale = Vector3.one;
			go.name = "Item"+i;
			SuperWeapon weapon = go.GetComponent<SuperWeapon>();

			weapon.InitItem(i);
		}
	}

	public void UpdateNumber()
	{
		// This relies on child order matching creation order, so child 0 gets index 1.
		for(int i=0;i<Items.transform.childCount;i++)
		{
			Items.transform.GetChild(i).GetComponent<SuperWeapon>().InitItem(i+1);
		}
	}


	public void Show()
	{
		SetVisible(true);
		UpdateNumber();
	}
	public void Hide()
	{
		SetVisible(false);
	}

	public void CloseDialog(GameObject go)
	{
		// This deactivates the GameObject directly instead of calling SetVisible, and then hides
		// the whole SuperWeaponUI.
		this.gameObject.SetActive(false);
		SuperWeaponUI.Instance.Hide();
	}

	void Update()
	{
	}
}
