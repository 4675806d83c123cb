using UnityEngine;

namespace Player
{
    // The fishing room's tools: the buttons of gameScene1 that its prefab wires to gameScene (award, chat, warehouse,
    // the level-up tip), and the panels UIMgr makes there: the weapon warehouse with its purchase and upgrade dialogs,
    // and the chat. The bomb reward panel (BombRewardUI) needs nothing but blank content.
    public static partial class Scenes
    {
        static partial void RegisterTools()
        {
            Engine.RegisterScene("gameScene1", () =>
            {
                GameScene1();
                RoomButtons();
            });
            Engine.RegisterPrefab("UI/wareHouseDialogUI", WareHousePanel);
            Engine.RegisterPrefab("UI/chatDialog", ChatPanel);
        }

        static void RoomButtons()
        {
            gameScene scene = Engine.FindPath("UIGame1/Camera").GetComponent<gameScene>();
            Put<UIButton>("UIGame1/Camera/awardButton").onClick.Add(new EventDelegate(scene, "clickAward"));
            Put<UIButton>("UIGame1/Camera/Menu/buttonBar/chatButton").onClick.Add(new EventDelegate(scene, "clickChat"));
            Put<UIButton>("UIGame1/Camera/Menu/buttonBar/wareHouseButton").onClick.Add(new EventDelegate(scene, "clickWareHouse"));
            Put<UIButton>("UIGame1/Camera/levelUpTipDialog/levelUpTip/getButton").onClick.Add(new EventDelegate(scene, "clickGetLevelUpAward"));
        }

        // The weapon cards are copies of frame/WeaponItem in the grid; the purchase dialog sits in dialogPanel (the upgrade
        // dialog beside it is dialogPanel/levelUpDialog, which UIMgr makes).
        static void WareHousePanel(GameObject go)
        {
            go.AddComponent<WareHouseDialogUI>().grid = go.transform.Find("frame/Scroll View/Grid").gameObject.AddComponent<UIGrid>();
            go.transform.Find("frame/WeaponItem").gameObject.AddComponent<WeaponItem>();
            go.transform.Find("dialogPanel/purchaseDialog").gameObject.AddComponent<PurchaseDialog>();
        }

        // The quick phrases are copies of commonUseBg/itemModel; the log is a text list.
        static void ChatPanel(GameObject go)
        {
            go.AddComponent<ChatDialog>();
            go.transform.Find("recordBg").gameObject.AddComponent<localTextList>();
        }
    }
}
