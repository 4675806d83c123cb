using UnityEngine;

namespace Player
{
    // The bank, the exchange centre and the prize wheel: their panel prefabs (UIMgr makes "UI/<name>" under the camera
    // when a panel first opens).
    public static partial class Scenes
    {
        static partial void RegisterBank()
        {
            Engine.RegisterPrefab("UI/FortuneCenterUI", BankPanel);
            Engine.RegisterPrefab("UI/ExchangeCenterUI", ExchangePanel);
            Engine.RegisterPrefab("UI/TurntableUI", WheelPanel);
        }

        static void BankPanel(GameObject go)
        {
            // the coin and deposit tabs: one group, the coin tab chosen (as the panel's Hide leaves it)
            go.transform.Find("MainContent/Sprite_Tabscharm").gameObject.AddComponent<UIToggle>().group = 12;
            UIToggle coin = go.transform.Find("MainContent/Sprite_TabsFortune").gameObject.AddComponent<UIToggle>();
            coin.group = 12;
            coin.value = true;
            go.transform.Find("Warning").gameObject.SetActive(false);
        }

        static void ExchangePanel(GameObject go)
        {
            // the real, virtual and records tabs: one group
            foreach (string tab in new[] { "Toggle_Real", "Toggle_Virtual", "Toggle_Record" })
                go.transform.Find("obj_Tabs/" + tab).gameObject.AddComponent<UIToggle>().group = 11;
            // the rows the lists are copied from, and the phone form, start hidden
            foreach (string list in new[] { "obj_Real", "obj_Virtual", "obj_Record" })
                go.transform.Find("Obj_ScrollView/" + list + "/Template").gameObject.SetActive(false);
            go.transform.Find("Panel_Confirm").gameObject.SetActive(false);
        }

        static void WheelPanel(GameObject go)
        {
            // the result dialog, found under the wheel by its path, starts hidden
            GameObject tips = go.transform.Find("TurntableTipsDialog").gameObject;
            tips.AddComponent<TurntableTipsDialog>();
            tips.SetActive(false);
        }
    }
}
