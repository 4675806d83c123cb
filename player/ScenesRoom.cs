using UnityEngine;

namespace Player
{
    // The fishing room, gameScene1, and its prefabs. The sea is seen from above by the orthographic "Main Camera": on screen
    // it is 53.34 x 30 world units each side of the middle (gameInfo.isInScreen), fish swim at height 0, bullets fly 20
    // below the camera. The UI (UIGame1) is laid out in pixels of a 1280 x 720 screen, as NGUI's UIRoot scales it.
    public static partial class Scenes
    {
        const int FishKinds = 23;       // fishManager.fishTypes, by fish type
        const int Batteries = 7;        // batteries 0..4, then the special ones (Util.ChangeSpecialBatteryIndex: 5, 6)

        static partial void RegisterRoom()
        {
            Engine.RegisterScene("gameScene1", GameScene1);
            RuntimeAnimatorController swim = new RuntimeAnimatorController()
                .AddState("swim", "swim", 1f, true)
                .AddState("beHit", "beHit", 0.3f, false)
                .AddState("dead", "dead", 1f, false)
                .AddTransition(null, "dead", "dead", true)
                .AddTransition("swim", "beHit", "hit", true)
                .AddTransition("beHit", "swim", "swim", true);
            for (int i = 0; i < FishKinds; i++)
            {
                int type = i;
                Engine.RegisterPrefab("Room/fish" + i, go => Fish(go, type, swim));
            }
            RuntimeAnimatorController fire = new RuntimeAnimatorController()
                .AddState("wait", "", 1f, true)
                .AddState("fapao", "", 0.3f, false);
            for (int i = 0; i < Batteries; i++)
            {
                Engine.RegisterPrefab("Room/battery" + i, go => go.AddComponent<Animator>().runtimeAnimatorController = fire);
                Engine.RegisterPrefab("Room/bullet" + i, go => go.AddComponent<bulletObject>());
                Engine.RegisterPrefab("Room/fishNet" + i, Particle);
            }
            Engine.RegisterPrefab("Room/fishDead0", Particle);
            Engine.RegisterPrefab("Room/fishDead1", Particle);
            Engine.RegisterPrefab("Room/lightning", go => go.AddComponent<LightningParticleContorl>());
            Engine.RegisterPrefab("Room/bombWave", go => go.AddComponent<ParticleSystem>());
            Engine.RegisterPrefab("Room/bombBlast", go => go.AddComponent<ParticleSystem>());
            Engine.RegisterPrefab("Room/coin", go =>
            {
                go.AddComponent<tk2dSprite>();
                go.AddComponent<tk2dSpriteAnimator>();
                go.AddComponent<flyObject>();
            });
            Engine.RegisterPrefab("Room/coinScore", go =>
            {
                go.AddComponent<tk2dTextMesh>();
                go.AddComponent<flyObject>();
            });
            Engine.RegisterPrefab("Room/prop", go =>
            {
                go.AddComponent<tk2dSprite>();
                go.AddComponent<flyObject>();
            });
        }

        // A fish: it swims along a path, is hit and dies by its animator's states; its marks start hidden.
        static void Fish(GameObject go, int type, RuntimeAnimatorController animator)
        {
            go.AddComponent<fishObject>();
            go.AddComponent<hoMove>().speed = gameConfig.FishData.fishSpeed[type];
            go.AddComponent<BoxCollider>().size = new Vector3(2f + type * 0.3f, 2f, 3f + type * 0.6f);
            go.AddComponent<Animator>().runtimeAnimatorController = animator;
            go.transform.Find("targetFrame").gameObject.AddComponent<targetFrameObject>();
            foreach (string mark in new[] { "targetFrame", "attribute", "chain", "similar", "odds" })
                go.transform.Find(mark).gameObject.SetActive(false);
        }

        static void Particle(GameObject go)
        {
            go.AddComponent<ParticleSystem>();
            go.AddComponent<underUIParticle>();
        }

        // The object at a path of names from a root, made where the scene lacks it (as Put, with no script).
        static Transform At(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject root = Engine.FindPath(parts[0]) ?? new GameObject(parts[0]);
            return parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
        }

        static Transform Prefab(string path)
        {
            return ((GameObject)Resources.Load(path)).transform;
        }

        static Transform[] Prefabs(string path, int count)
        {
            Transform[] all = new Transform[count];
            for (int i = 0; i < count; i++)
                all[i] = Prefab(path + i);
            return all;
        }

        static void GameScene1()
        {
            SeaCamera();
            // the sea floor and its bubbles, which bulletManager turns for the seats at the top; a bubble rises across the
            // sea under the fish (bubbleObject's own coordinates)
            At("Plane");
            for (int i = 0; i < 3; i++)
                Put<bubbleObject>("bubble/bubble" + i).transform.position = new Vector3(-30f + i * 30f, -10f, -30f);

            // Managers before the scene that uses them: bulletManager.Start before gameScene.Start.
            bulletManager bullets = Put<bulletManager>("bulletManager");
            bullets.batteryPrefab = BatteryPrefabs();
            bullets.bulletPrefab = Prefabs("Room/bullet", Batteries);
            bullets.fishNetPrefab = Prefabs("Room/fishNet", Batteries);
            bullets.specialBombParticlePrefab = new[] { Prefab("Room/lightning"), Prefab("Room/bombWave"), Prefab("Room/bombBlast") };

            fishManager fish = Put<fishManager>("fishManager");
            fish.fishTypes = Prefabs("Room/fish", FishKinds);
            fish.fishDeadParti = Prefabs("Room/fishDead", 2);
            fish.props = new Sprite[6];
            for (int i = 0; i < fish.props.Length; i++)
                fish.props[i] = Resources.Load<Sprite>("Room/propSprite" + i);
            fish.propAnims = new tk2dSpriteAnimation[5];
            for (int i = 0; i < fish.propAnims.Length; i++)
                fish.propAnims[i] = Resources.Load<tk2dSpriteAnimation>("Room/propAnim" + i);

            animationManager animations = Put<animationManager>("animationManager");
            animations.coinPrefab = Prefab("Room/coin");
            animations.coinScorePrefab = Prefab("Room/coinScore");
            animations.propPrefab = Prefab("Room/prop");
            fishTexMgr textures = Put<fishTexMgr>("fishTexMgr");
            textures.oriTex = new Texture2D[FishKinds];
            textures.goldTex = new Texture2D[FishKinds];

            SeaUIRoot("UIGame1");
            gameScene scene = Put<gameScene>("UIGame1/Camera");
            scene.bingoControl = Put<UIBingoControl>("UIGame1/Camera/bingo");
            for (int i = 0; i < 4; i++)
            {
                At("UIGame1/Camera/bingo/BingoItem" + i + "/Holder").gameObject.SetActive(false);
                At("UIGame1/Camera/bingo/BingoItem" + i + "/Holder2").gameObject.SetActive(false);
            }
            // the seats: areaSelf takes the place of the left or right one below; 2 and 3 face down from the top
            Area("UIGame1/Camera/areaSelf", new Vector3(-250f, -330f, 0f), 0f);
            Area("UIGame1/Camera/areaOtherLeft", new Vector3(-250f, -330f, 0f), 0f).SetActive(false);
            Area("UIGame1/Camera/areaOtherRight", new Vector3(250f, -330f, 0f), 0f).SetActive(false);
            Area("UIGame1/Camera/area2", new Vector3(250f, 330f, 0f), 180f);
            Area("UIGame1/Camera/area3", new Vector3(-250f, 330f, 0f), 180f);
            // the sea behind the fish: its press, release and click aim and fire
            WireSea("UIGame1/Camera/backCollider", bullets);
            Put<UIButton>("UIGame1/Camera/Menu/buttonBar/quitButton").onClick.Add(new EventDelegate(scene, "clickBack"));

            // the tide's title and countdown (its children modelTitle, modelTip), and the paths of its fish
            tideFishManager tide = Put<tideFishManager>("UIGame1/Camera/tide");
            tide.largeFishPath = new[] { Row("fishPath/tide/large0", 0f, 0f, false) };
            tide.cruiseTidePaths = Rows("fishPath/tide/cruise", 5, 0f);
            tide.crossTidePaths = Rows("fishPath/tide/cross", 5, 15f);
            tide.similarFishPath = new[] { Row("fishPath/tide/similarFish0", 0f, 0f, true) };
            tide.similarTidePaths = Rows("fishPath/tide/similar", 4, 0f);
            tide.chainTidePaths = Row("fishPath/tide/chain", -5f, 5f, false);
            // the paths fishManager collects: middle 0..36 and large 0..22 for single fish, four groups of five lines
            for (int i = 0; i < 37; i++)
                Path("fishPath/middle/path" + i, i);
            for (int i = 0; i < 23; i++)
                Path("fishPath/large/path" + i, 37 + i);
            for (int k = 0; k < 4; k++)
                for (int j = 1; j <= 5; j++)
                {
                    float z = -18f + 12f * k + (j - 3) * 3f;
                    Row("fishPath/little/little" + k + "/path" + j, z, z, k % 2 == 1);
                }

            At("littleThingParent/changeBatteryParticle");
            // the background of the scenery played (its three textures, materials named by TollgateMat.csv)
            BGEffect background = Put<BGEffect>("UIGame1/Camera/background");
            background.m_matBG = new Material[7];
            string[] materials = { "bg1", "bg2", "bg3", "bg4", "bg5", "caustics", "wave" };
            for (int i = 0; i < materials.Length; i++)
                background.m_matBG[i] = Resources.Load<Material>("Room/" + materials[i]);
        }

        // The camera over the sea, looking down; CameraShake shakes it (the guide scene's too).
        static Camera SeaCamera()
        {
            Camera main = Put<Camera>("Main Camera");
            main.gameObject.tag = "MainCamera";
            main.orthographicSize = 30f;
            main.transform.position = new Vector3(0f, 600f, 0f);
            main.transform.eulerAngles = new Vector3(90f, 0f, 0f);
            Put<CameraShake>("Main Camera");
            return main;
        }

        // The batteries' prefabs, by type.
        static GameObject[] BatteryPrefabs()
        {
            GameObject[] batteries = new GameObject[Batteries];
            for (int i = 0; i < Batteries; i++)
                batteries[i] = Prefab("Room/battery" + i).gameObject;
            return batteries;
        }

        // A room's UI root (UIGame1, or the guide's UIGame2), scaled as NGUI scales it for a 720 high screen.
        static void SeaUIRoot(string root)
        {
            UIRoot(root);
            Engine.FindPath(root).transform.localScale = Vector3.one * (2f / 720f);
            Engine.FindPath(root + "/Camera").GetComponent<Camera>().orthographicSize = 1f;
        }

        // The sea behind the fish: its press, release and click aim and fire.
        static void WireSea(string path, MonoBehaviour bullets)
        {
            UIEventTrigger touch = Put<UIEventTrigger>(path);
            touch.onPress.Add(new EventDelegate(bullets, "pressBackCollider"));
            touch.onRelease.Add(new EventDelegate(bullets, "releaseBackCollider"));
            Put<UIButton>(path).onClick.Add(new EventDelegate(bullets, "clickBackCollider"));
        }

        // A seat: its muzzle turns the battery; the lock bar over it starts hidden.
        static GameObject Area(string path, Vector3 position, float turn)
        {
            Transform area = At(path);
            area.localPosition = position;
            area.localEulerAngles = new Vector3(0f, 0f, turn);
            area.Find("muzzle").localPosition = new Vector3(0f, 10f, 0f);
            area.Find("muzzle/lockBar").gameObject.AddComponent<lockBarObject>().gameObject.SetActive(false);
            return area.gameObject;
        }

        // A placeholder path: a plain line of waypoints across the sea, off screen at both ends, varied by its number:
        // the lines spread over the sea's height and slant, every other one from the right.
        static void Path(string path, int n)
        {
            Row(path, n * 37 % 49 - 24f, n * 23 % 49 - 24f, n % 2 == 1);
        }

        static PathManager Row(string path, float fromZ, float toZ, bool fromRight)
        {
            PathManager manager = Put<PathManager>(path);
            Vector3 from = new Vector3(fromRight ? 62f : -62f, 0f, fromZ);
            Vector3 to = new Vector3(-from.x, 0f, toZ);
            for (int i = 0; i < 4; i++)
                manager.transform.Find("waypoint" + i).position = from + (to - from) * (i / 3f);
            return manager;
        }

        // Rows across the sea 10 apart, slanting by 'slant'.
        static PathManager[] Rows(string path, int count, float slant)
        {
            PathManager[] rows = new PathManager[count];
            for (int i = 0; i < count; i++)
            {
                float z = (i - (count - 1) / 2f) * 10f;
                rows[i] = Row(path + i, z - slant, z + slant, false);
            }
            return rows;
        }
    }
}
