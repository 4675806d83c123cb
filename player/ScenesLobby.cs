using UnityEngine;

namespace Player
{
    // The lobby's panels (the lobby scene itself is middleScene1 in Scenes.cs): their prefabs, which UIMgr makes as
    // "UI/<name>" under the camera when a panel first opens.
    public static partial class Scenes
    {
        static partial void RegisterLobby()
        {
            Engine.RegisterPrefab("UI/UserInfoModifyUI", ProfilePanel);
            Engine.RegisterPrefab("UI/RankDialogUI", RankPanel);
            Engine.RegisterPrefab("UI/InstructDialogUI", HelpPanel);
        }

        // Toggles of one group: one chosen at a time.
        static void Group(GameObject go, int group, params string[] paths)
        {
            foreach (string path in paths)
                go.transform.Find(path).gameObject.AddComponent<UIToggle>().group = group;
        }

        static void ProfilePanel(GameObject go)
        {
            Group(go, 51, "Obj_Modify/Male", "Obj_Modify/Female");
        }

        static void RankPanel(GameObject go)
        {
            Group(go, 52, "Sprite_Tabs/Sprite_Coin", "Sprite_Tabs/Sprite_Bomb", "Sprite_Tabs/Sprite_Strength");
        }

        static void HelpPanel(GameObject go)
        {
            Group(go, 53, "Sprite_Tabs/Sprite_Fish", "Sprite_Tabs/Sprite_Weapon", "Sprite_Tabs/Sprite_Prop");
            // the page the help pages are copied from
            go.transform.Find("Scroll View/Template").gameObject.SetActive(false);
        }
    }
}
