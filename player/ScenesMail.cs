using UnityEngine;

namespace Player
{
    // Mail, bag, super weapons: the panels UIMgr makes (Panel_Mail, BagDialogUI, Panel_RedeemCode and SuperWeaponUI with
    // its dialogs) need nothing but blank content, except in the super-weapon panel.
    public static partial class Scenes
    {
        static partial void RegisterMail()
        {
            Engine.RegisterPrefab("UI/SuperWeaponUI", SuperWeaponPanel);
        }

        static void SuperWeaponPanel(GameObject go)
        {
            go.transform.Find("SuperWeaponDialog/SuperWeaponItem").gameObject.AddComponent<SuperWeapon>();
            // the count label's text in the prefab: SaleDialog reads it as a number while it opens
            go.transform.Find("SaleDialog/Label_Count").gameObject.AddComponent<UILabel>().text = "0";
        }
    }
}
