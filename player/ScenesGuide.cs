using UnityEngine;

namespace Player
{
    // The guide scene, guideScene: the room's skeleton under "UIGame2", with the guide's panel over it, one guided kind of
    // fish on one path, and the room's prefabs (ScenesRoom.cs) for fish, batteries, bullets and coins. The warehouse and its
    // upgrade dialog, which the guide opens, are the room tools' panels (ScenesTools.cs).
    public static partial class Scenes
    {
        static partial void RegisterGuide()
        {
            Engine.RegisterScene("guideScene", Guide);
        }

        static void Guide()
        {
            Camera main = SeaCamera();
            // the camera that shows the highlighted fish over the guide's mask, and picks the fish to lock
            Camera highlight = Put<Camera>("GuideCameras");
            highlight.orthographicSize = main.orthographicSize;
            highlight.transform.position = main.transform.position;
            highlight.transform.eulerAngles = main.transform.eulerAngles;
            // Only the "maskFish" layer is drawn by this camera. It copies the sea camera's size,
            // position and angle so the highlighted fish sit exactly over the same fish in the sea
            // view.
            highlight.cullingMask = 1 << LayerMask.NameToLayer("maskFish");

            // Managers before the scripts that use them: GuideBulletManager.Start before GuideScene.Start,
            // fishManager.Start before GuideFishControl.Start.
            GuideBulletManager bullets = Put<GuideBulletManager>("GuideBulletManager");
            bullets.batteryPrefab = BatteryPrefabs();
            bullets.bulletPrefab = Prefabs("Room/bullet", Batteries);
            bullets.fishNetPrefab = Prefabs("Room/fishNet", Batteries);

            fishManager fish = Put<fishManager>("fishManager");
            fish.fishTypes = Prefabs("Room/fish", FishKinds);
            fish.fishDeadParti = Prefabs("Room/fishDead", 2);
            animationManager animations = Put<animationManager>("animationManager");
            animations.coinPrefab = Prefab("Room/coin");
            animations.coinScorePrefab = Prefab("Room/coinScore");
            animations.propPrefab = Prefab("Room/prop");
            Put<GuideFishControl>("GuideFishControl");
            // the guided fish's path (normalPaths[0]): it winds across the sea in three rows, so that the six fish the
            // guide lets in (one every 3 s) are all on screen together
            PathManager winding = Put<PathManager>("fishPath/middle/path0");
            // The values are x,z pairs, and waypoint i gets (xz[2i], 0, xz[2i+1]). For example,
            // waypoint 2 is at (42, 0, 0). The six points run along rows z = 15, 0 and -15,
            // turning at x = ±42 and entering and leaving at x = ±62.
            float[] xz = { -62f, 15f, 42f, 15f, 42f, 0f, -42f, 0f, -42f, -15f, 62f, -15f };
            // The path object must already have children "waypoint0" to "waypoint5", or Find
            // returns null and the position set throws.
            for (int i = 0; i < xz.Length / 2; i++)
                winding.transform.Find("waypoint" + i).position = new Vector3(xz[2 * i], 0f, xz[2 * i + 1]);

            SeaUIRoot("UIGame2");
            GuideScene scene = Put<GuideScene>("UIGame2/Camera");
            GuideArea("areaSelf", new Vector3(-250f, -330f, 0f), 0f);
            // The own seat and areaOtherLeft share one position, so moving areaSelf onto
            // areaOtherLeft in GuideScene.getObjects leaves it where it is.
            GuideArea("areaOtherLeft", new Vector3(-250f, -330f, 0f), 0f).SetActive(false);
            GuideArea("areaOtherRight", new Vector3(250f, -330f, 0f), 0f).SetActive(false);
            // The top seats are turned 180 degrees to face down toward the sea.
            GuideArea("area2", new Vector3(250f, 330f, 0f), 180f);
            GuideArea("area3", new Vector3(-250f, 330f, 0f), 180f);
            // the sea behind the fish: its press, release and click aim and fire
            WireSea("UIGame2/Camera/backCollider", bullets);
            At("UIGame2/Camera/prop/attribute2/guide").gameObject.SetActive(false);
            // The delegate is bound to "clickBack" by name, so renaming that method silently
            // unhooks the quit button.
            Put<UIButton>("UIGame2/Camera/Menu/buttonBar/quitButton").onClick.Add(new EventDelegate(scene, "clickBack"));

            // the guide's panel: its tips and pointers start hidden, the welcome tip over the mask shows
            Put<GuidePanelUI>("UIGame2/Camera/GuidePanel");
            foreach (string tip in new[] { "HitTips", "ChangFishTips", "KillFishTips" })
                At("UIGame2/Camera/GuidePanel/" + tip).gameObject.SetActive(false);
            // GuideScene.getObjects looks this particle up with GameObject.Find by this exact
            // path.
            At("littleThingParent/changeBatteryParticle");
        }

        // A seat of the guide scene: the guide's pointers on the own one start hidden.
        static GameObject GuideArea(string name, Vector3 position, float turn)
        {
            Transform area = Area("UIGame2/Camera/" + name, position, turn).transform;
            // Every name here must exist under the seat, or Find returns null and SetActive
            // throws.
            foreach (string tip in new[] { "batterCoinTip", "batteryDiamondTip", "batterLevelUpTip", "batteryValueTip", "littleMask", "leftlittleMask", "rightlittleMask" })
                area.Find(tip).gameObject.SetActive(false);
            return area.gameObject;
        }
    }
}
