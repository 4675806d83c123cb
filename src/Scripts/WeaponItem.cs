/*
 * Shows one weapon card in the warehouse dialog. Awake caches the card's sprites and description
 * label by child name. Init then binds the card and its button to WareHouseDialogUI handlers and
 * fills in the icon, name, description, price and original value for a weapon id. Init depends on
 * the fields Awake caches, so Awake must run first.
 */
using UnityEngine;


public class WeaponItem : MonoBehaviour {

    UISprite sprite_Bg;
    UISprite light_up;
    UISprite light_down;
    UISprite icon;
    UILabel describe;
    UISprite weaponName;
    UISprite hook;
    UISprite diamond;
    UISprite maxvalue;
    UISprite buttonBg;
    UISprite weigoumai;

    public int batteryType;


    public void Awake()
    {
       sprite_Bg = Util.Get<UISprite>(transform, "Sprite_bg");
       light_up = Util.Get<UISprite>(transform, "light_up");
       light_down = Util.Get<UISprite>(transform, "light_down");
       icon = Util.Get<UISprite>(transform, "icon");
        describe = Util.Get<UILabel>(transform, "describe");
        weaponName = Util.Get<UISprite>(transform, "name");
        hook = Util.Get<UISprite>(transform, "hook");
        diamond = Util.Get<UISprite>(transform, "diamond");
       maxvalue = Util.Get<UISprite>(transform, "MaxValue");
       buttonBg = Util.Get<UISprite>(transform, "buttonBg");
       weigoumai = Util.Get<UISprite>(transform, "weigoumai");
    }

	public void Init(int id) {
        UIEventListener.Get(gameObject).onClick = WareHouseDialogUI.Instance.clickItem;
        // Ids 1 and 2 are swapped (3 - 1 = 2, 3 - 2 = 1), and other ids pass through. The swapped
        // value is what batteryType holds and what every lookup below uses.
        if (id == 1 || id == 2)
            id = 3 - id;
        batteryType = id;

        AtlasMaster.Instance.AssignSprite(icon, HawkResource.Instance.GetWeaponIconName(id), true);
        describe.text = Util.GetWeaponDescById(id);
        AtlasMaster.Instance.AssignSprite(weaponName, HawkResource.Instance.GetWeaponNamePic(id), true);
        AtlasMaster.Instance.AssignSprite(hook, "mine-tips-weigoumai");
        // The price label is a child named cost under the diamond sprite.
        Util.Get<UILabel>(diamond, "cost").text = Util.GetWeaponPriceById(id).ToString();
        Util.Get<UILabel>(maxvalue.transform, "Label").text = Util.GetWeaponInfoById(id).originalvalue.ToString();
        UIEventListener.Get(buttonBg.gameObject).onClick = WareHouseDialogUI.Instance.clickPurchaseOrLevelUp;

        // The button's texture picture child is hidden.
        Util.Child(transform, "buttonBg/buttonBg_texp_pic").SetActive(false);
    }


}
