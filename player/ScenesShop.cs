using UnityEngine;

namespace Player
{
    // The shop: its panel prefab (UIMgr makes "UI/Panel_Shop" under the camera when the shop opens).
    public static partial class Scenes
    {
        static partial void RegisterShop()
        {
            Engine.RegisterPrefab("UI/Panel_Shop", ShopPanel);
        }

        static void ShopPanel(GameObject go)
        {
            go.AddComponent<Panel_Shop>();
            // the coin, diamond and gift tabs: one group, one chosen at a time
            foreach (string tab in new[] { "Toggle_Coin", "Toggle_Diamond", "Toggle_Gift" })
                go.transform.Find("Obj_Tabs/" + tab).gameObject.AddComponent<UIToggle>().group = 9;
        }
    }
}
