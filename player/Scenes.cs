using UnityEngine;

namespace Player
{
    // What the scene files would say: which of the game's scripts sit on which object of each scene and prefab, and the
    // inspector fields they need. Scripts start in the order they are listed here. Content the scripts ask for and nobody
    // made is a blank placeholder (see the engine).
    public static partial class Scenes
    {
        public const string First = "loadScene1";

        public static void Register()
        {
            Engine.RegisterScene("loadScene1", LoadScene1);
            Engine.RegisterScene("loginScene1", LoginScene1);
            Engine.RegisterScene("middleScene1", MiddleScene1);
            RegisterLobby();
            RegisterRoom();
            RegisterTools();
            RegisterGuide();
            RegisterShop();
            RegisterMail();
            RegisterBank();
        }

        // The scenes and prefabs of each area of the game, each in its own file.
        static partial void RegisterLobby();
        static partial void RegisterRoom();
        static partial void RegisterTools();
        static partial void RegisterGuide();
        static partial void RegisterShop();
        static partial void RegisterMail();
        static partial void RegisterBank();

        // The object at a path of names from a root, made where the scene lacks it, with a script added.
        static T Put<T>(string path) where T : Component
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject root = Engine.FindPath(parts[0]) ?? new GameObject(parts[0]);
            Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
            return t.gameObject.AddComponent<T>();
        }

        static void UIRoot(string root)
        {
            Put<UIRoot>(root);
            Put<Camera>(root + "/Camera");
            Put<UICamera>(root + "/Camera");
        }

        static void LoadScene1()
        {
            UIRoot("UI Root");
            loadScene load = Put<loadScene>("UI Root/loadScene");
            load.weaponTxt = Resources.Load<TextAsset>("Res/Text/weapon");
            load.achieveMentTxt = Resources.Load<TextAsset>("Res/Text/achievement");
            load.groupFishPathTxt = Resources.Load<TextAsset>("Res/Text/groupFishPath");
            load.propPromoteInLevelTxt = Resources.Load<TextAsset>("Res/Text/propPromoteInLevel");
            Put<netManager>("netManager");
            Put<soundManager>("soundManager");
            Put<AudioSource>("soundManager");
        }

        static void LoginScene1()
        {
            UIRoot("UI Root");
            Put<LoginUI>("UI Root/Camera/LoginUI");
        }

        static void MiddleScene1()
        {
            UIRoot("UI Root");
            Put<PersonalInfoUI>("UI Root/Camera/PersonalInfoUI");
            Put<MainMenuUI>("UI Root/Camera/MainMenuUI");
            Put<middleScene>("UI Root/middleScene");
            Put<handleBack>("UI Root/middleScene");
            Put<UIScrollView>("UI Root/middleScene/Scenery/ScrollView");
            Put<UISprite>("UI Root/middleScene/Scenery/ScrollView/scenery").gameObject.SetActive(false);
            Put<UISprite>("UI Root/middleScene/Scenery/Panel/levelRestrict").gameObject.SetActive(false);
            Put<UIGrid>("UI Root/middleScene/Scenery/ScrollView/Grid");
            Put<UICenterOnChild>("UI Root/middleScene/Scenery/ScrollView/Grid");
            Put<sceneryLoops>("UI Root/middleScene/Scenery/ScrollView/Grid");
        }

        // Shows a panel through the game's own UIMgr, by its own Show() (or ShowDlg()) where it has one (optional arguments at their defaults).
        public static void Open(string panel)
        {
            UIBase ui = Singleton<UIMgr>.Instance.GetPanelComponent(panel);
            System.Reflection.MethodInfo show = System.Array.Find(ui.GetType().GetMethods(), m => (m.Name == "Show" || m.Name == "ShowDlg") && System.Array.TrueForAll(m.GetParameters(), p => p.IsOptional));
            if (show != null)
                show.Invoke(ui, System.Array.ConvertAll(show.GetParameters(), p => p.DefaultValue));
            else
                ui.SetVisible(true);
        }
    }
}
