/*
 * Runs the tutorial fishing scene's interface. Awake scales the NGUI root to a 1280x720 reference,
 * then caches every panel, button, prop slot and seat area. Seat areas are renamed and swapped by
 * ownDeskIndex, so `areas` is indexed by desk index and mArea is the local player's seat. Start
 * then fills the seats with player names and fixed starting values. Other scripts later push coin,
 * diamond, experience, level and gun changes per seat through updateUserInfo. Prop clicks flip
 * bits in the shared CurrentProp mask, and Update polls the bullet manager until a lock target is
 * found.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MileZa.Net;

//引导场景
public class GuideScene : MonoSingleton<GuideScene>
{
    public UIGrid commonUseGrid;

    //----------玩家信息区
    bool isAddCoinAnimationPlay;
    /// <summary>
    /// The setter also recomputes addCoinRange as one tenth of the gap between the real coin count
    /// and the displayed one, using integer division and a minimum of 1. For example, a gap of 250
    /// gives 25, while a gap of 7 gives 0 and is then forced to 1.
    /// </summary>
    public bool IsAddCoinAnimationPlay
    {
        get { return isAddCoinAnimationPlay; }
        set { isAddCoinAnimationPlay = value; addCoinRange = (mGameInfo.UserSelf.CoinCount - currentDisplayCoinCount) / 10; if (addCoinRange == 0) addCoinRange = 1; }
    }
    bool _isUsePropTimeStop;
    /// <summary>
    /// This is the local player's seat index, 0 to 3. Awake sets it to 0 before getObjects reads it
    /// to pick the layout, the particle position and the seat swaps.
    /// </summary>
    public byte ownDeskIndex;
    long addCoinRange;
    /// <summary>
    /// Coin value shown in the local seat. CoinChanged adds its delta here, and Update copies it
    /// into the label while the coin animation flag is set.
    /// </summary>
    public long currentDisplayCoinCount;

    /// <summary>
    /// Holds the widget references of one seat. getObjects fills one instance for each of the
    /// children named area0 to area3.
    /// </summary>
    public class Area
    {
        public GameObject area;
        public GameObject specialBattery;
        public UILabel nickName;
        public UILabel level;
        public UIProgressBar bar;
        public UILabel experienceInfo;
        public UILabel coinCount;
        public UILabel diamondCount;
        public UILabel gunValue;
        public GameObject bubbleBg;
        public UILabel bubbleLabel;
        public float finalY;
        public bool isBubbleOver = true;
    }

    /// <summary>
    /// Four parallel arrays, indexed by prop slot 0 to 3. They match the children attributeN,
    /// progressN, attributeAmountN and costN under the prop node.
    /// </summary>
    class Prop
    {
        public UISprite[] attributeSps = new UISprite[4];
        public UISprite[] useProgress = new UISprite[4];
        public int[] currentDisplayPropAmount = new int[4];
        public UILabel[] attributeAmount = new UILabel[4];
        public GameObject[] attributeCost = new GameObject[4];
    }

    GameObject batteryTip;


    GameObject coinShort; //金币不足指示的闪烁动画
    GameObject diamondShort;

    UIButton awardButton;
    public UIButton addGunButton;
    UILabel awardLeftTime;
    UILabel awardAmount;

    UIButton subGunButton;

    Collider batteryCollider;

    /// <summary>
    /// One flag per prop slot, true while that prop is switched on. Slot 1 is driven by
    /// toggelAutoFire and slot 2 by clickProp and Cancellock. initScene clears all four.
    /// </summary>
    bool[] hasSendPayProp = new bool[4]; //自动发送还是手动发送

    /// <summary>
    /// Collects the colliders of the scene's buttons and prop slots while getObjects runs, so
    /// HideOweSuperWeaponTween can enable them all again in one pass.
    /// </summary>
    List<BoxCollider> _allGameSceneButton;
    List<TweenAlpha> _superWeaponTA;

    /// <summary>
    /// These per-seat arrays are indexed by desk index. The public getters below return the arrays
    /// themselves, so callers can change their contents.
    /// </summary>
    bool[] mHasPlayer = new bool[4];

    [HideInInspector]
    public string[] mPlayerNickName = new string[4];
    long[] mCoinCount = new long[4];
    int[] mWeaponType = new int[4];

    GameObject _sceneLight;
    GameObject changeBatteryParticle;
    UIPlayTween[] buttonBarPts;

    GameObject dialogPanel;

    //--------升级相关
    GameObject levelUpTipDialog;
    GameObject levelUpTip;
    UILabel levelUpLevel;
    UISprite levelUpIcon;
    UILabel levelUpAwardDescribe;


    //--------索引相关：玩家id
    int[] _userIds = new int[4];
    /// <summary>
    /// Sprite names for the lock prop slot. Index 0 is assigned when the lock is off and index 1
    /// when it is on.
    /// </summary>
    string[] _suodingStrs = new string[] { "suoding_1", "suoding_2" };

    /// <summary>
    /// Maps a special battery index to its base sprite name. initScene adds entries 21 and 22.
    /// GetMuzzlesParent reads it with the indexer, so a special index without an entry throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<int, string> _specialBgName = new Dictionary<int, string>();

    //----------公告信息
    GameObject noticeBg;
    UILabel noticeLabel;
    List<string> noticeList = new List<string>();
    bool allNoticeHasEnd = true;
    /// <summary>
    /// Shared game state singleton. It supplies the user data, the guide flags and the CurrentProp
    /// bit mask that the prop methods change.
    /// </summary>
    gameInfo mGameInfo = gameInfo.getInstance();
    /// <summary>
    /// After getObjects, each entry belongs to the seat with that desk index. mArea is replaced
    /// with areas[ownDeskIndex], so the Area created here is discarded.
    /// </summary>
    public Area[] areas = new Area[4];
    public Area mArea = new Area();

    GameObject[] waitJoins = new GameObject[4];

    GameObject turnTableObj;
    public bool[] HasPlayer { get { return mHasPlayer; } }
    public string[] PlayerNickName { get { return mPlayerNickName; } }
    public long[] CoinCount { get { return mCoinCount; } }
    public int[] WeaponType { get { return mWeaponType; } }

    bool tryFindLockFish;
    /// <summary>
    /// While this is true, Update keeps asking GuideBulletManager to change the lock target, and
    /// clears the flag once that call returns true.
    /// </summary>
    public bool TryFindLockFish
    {
        get { return tryFindLockFish; }
        set { tryFindLockFish = value; }
    }

    public UIBingoControl bingoControl;

    GameObject _activityButton;
    GameObject _rechargeButton;
    GameObject _superWeaponButton;
    GameObject _firstLoginAwardTips;
    GameObject _weaponFocusTips;
    GameObject _wareHouseTips;
    GameObject _popToolsTips;
    GameObject _rewardCloseButton;

    Prop prop = new Prop();

    /// <summary>
    /// Records the nickname, a fixed 10000 coins and weapon type 0 in slot 0 of the per-seat
    /// arrays; the userGameInfo argument is not read.
    /// </summary>
    void setGameInfo(userInfo user, userGameInfo info)
    {
        int i = 0;
        mHasPlayer[i] = true;
        mPlayerNickName[i] = user.NickName;
        mCoinCount[i] = 10000;
        mWeaponType[i] = 0;
    }

    /// <summary>
    /// 对UI进行自适应
    /// </summary>
    static void AdaptiveUI()
    {
        // Keeps the 1280-pixel reference width. When the screen is proportionally taller than
        // 16:9, manualHeight grows to match. For example, a 1280x1024 screen has a ratio of 0.8,
        // which is above 0.5625, so manualHeight is round(1280/1280*1024) = 1024. A 1920x1080
        // screen has an equal ratio, not a greater one, so it gets 720.
        int targetWidth = 1280;
        int targetHeight = 720;

        UIRoot root = GameObject.FindObjectOfType<UIRoot>();
        if (root != null)
        {
            if ((Convert.ToSingle(Screen.height)) / Screen.width > (Convert.ToSingle(targetHeight) / targetWidth))
            {
                root.manualHeight = Mathf.RoundToInt(Convert.ToSingle(targetWidth) / Screen.width * Screen.height);
            }
            else
            {
                //设置基础高度
                root.manualHeight = targetHeight;
            }
        }
    }

    /// <summary>
    /// The order matters here. ownDeskIndex must be 0 before getObjects, which uses it to rename
    /// and swap the seat areas. getObjects must finish before Start, because initScene reads mArea,
    /// areas and the prop widgets it caches.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Re-applies the current width and height, with fullscreen turned on.
        Screen.SetResolution(Screen.width, Screen.height, true);

        AdaptiveUI();
        ownDeskIndex = 0;
        getObjects();

        mGameInfo.CurrentState = gameConfig.GameState.OnGuide;
    }

    void Start()
    {
        SceneMgr.Instance.SetUIRoot(transform.parent.GetComponent<UIRoot>());
        initScene();
        // HasEnterDesk makes this block run only on the first entry. The dialog panel opens only
        // when at least one activity is listed.
        if (!mGameInfo.HasEnterDesk)
        {
            mGameInfo.HasEnterDesk = true;

            if (mGameInfo.Activitys.Count > 0)
            {
                dialogPanel.SetActive(true);
            }
        }
        gameInfo.getInstance().setVisibleScreen();
        sendIntoDeskOK = false;

        // The button bar is collapsed at start. hideButtonBar only plays tweens whose targets sit
        // at the expected x positions.
        hideButtonBar();

        _wareHouseTips = Util.Child(transform, "wareHouseTip");
        _wareHouseTips.SetActive(false);

        _popToolsTips = Util.Child(transform, "PopToolsTip");
        _popToolsTips.SetActive(false);
    }

    IEnumerator waitDisableBatteryTip()
    {

        batteryTip.SetActive(true);
        yield return new WaitForSeconds(3);
    }

    void Update()
    {
        // The label is rewritten every frame only while the animation flag is set. addCoinRange is
        // computed by the setter but is not read here.
        if (IsAddCoinAnimationPlay)
        {
            mArea.coinCount.text = currentDisplayCoinCount.ToString();
        }

        if (tryFindLockFish)
        {
            // avoidLockFishId starts at -2 and is replaced by toggleFindLockFish. The search stops
            // on the first frame that changeLockFish reports success.
            tryFindLockFish = !MonoSingleton<GuideBulletManager>.Instance.changeLockFish(avoidLockFishId);
        }
    }

    void OnDestroy()
    {
        // Clears the scene reference held by gameInfo.
        mGameInfo.GameScene = null;
    }

    /// <summary>
    /// Every lookup uses a fixed hierarchy path, so a renamed or missing child causes a
    /// NullReferenceException when its .gameObject or component is read. Most optional buttons and
    /// tips are hidden right after they are found.
    /// </summary>
    void getObjects()
    {
        _allGameSceneButton = new List<BoxCollider>();

        GameObject buttonBar = transform.FindChild("Menu/buttonBar/arrow").gameObject;
        buttonBarPts = buttonBar.GetComponents<UIPlayTween>();
        _allGameSceneButton.Add(buttonBar.GetComponent<BoxCollider>());


        _rechargeButton = transform.FindChild("rechargeButton").gameObject;
        _rechargeButton.SetActive(false);
        _allGameSceneButton.Add(_rechargeButton.GetComponent<BoxCollider>());

        Transform otherButtonbar = this.transform.FindChild("Menu/otherButtonBar");

        _superWeaponButton = otherButtonbar.FindChild("superWeaponButton").gameObject;
        _superWeaponButton.SetActive(false);
        _allGameSceneButton.Add(_superWeaponButton.GetComponent<BoxCollider>());

        turnTableObj = otherButtonbar.FindChild("turnTableButton").gameObject;
        turnTableObj.SetActive(false);
        _allGameSceneButton.Add(turnTableObj.GetComponent<BoxCollider>());

        Transform topLight = turnTableObj.transform.FindChild("topLight");
        noticeBg = transform.FindChild("noticeBg").gameObject;

        noticeLabel = noticeBg.transform.FindChild("Panel/Label").GetComponent<UILabel>();
        noticeBg.SetActive(false);

        Transform propTrans;

        //玩家
        Transform playerArea = transform.FindChild("areaSelf");
        // Click handlers are attached through UIEventListener. subGun is attached but has an empty
        // body.
        addGunButton = playerArea.FindChild("addGun").GetComponent<UIButton>();
        UIEventListener.Get(addGunButton.gameObject).onClick = addGun;
        subGunButton = playerArea.FindChild("subGun").GetComponent<UIButton>();
        UIEventListener.Get(subGunButton.gameObject).onClick = subGun;
        batteryCollider = playerArea.FindChild("muzzle").collider;
        coinShort = playerArea.FindChild("coinShort").gameObject;
        coinShort.SetActive(false);
        diamondShort = playerArea.FindChild("diamondShort").gameObject;
        diamondShort.SetActive(false);

        _sceneLight = playerArea.FindChild("specialBattery/Sprite_Light").gameObject;
        batteryTip = playerArea.FindChild("batteryTip").gameObject;
        batteryTip.SetActive(false);

        ////粒子特效
        changeBatteryParticle = GameObject.Find("littleThingParent/changeBatteryParticle");

        levelUpTipDialog = transform.FindChild("levelUpTipDialog").gameObject;
        levelUpTip = levelUpTipDialog.transform.FindChild("levelUpTip").gameObject;
        levelUpLevel = levelUpTip.transform.FindChild("level").GetComponent<UILabel>();
        levelUpAwardDescribe = levelUpTip.transform.FindChild("describe").GetComponent<UILabel>();
        levelUpIcon = levelUpTip.transform.FindChild("icon").GetComponent<UISprite>();
        levelUpTipDialog.SetActive(false);
        dialogPanel = Util.Child(transform, "dialogPanel");

        //道具栏
        propTrans = transform.FindChild("prop");
        // Slots 0 to 3 are wired identically. Every slot routes its clicks to clickProp, which
        // works out the slot from the object's name suffix.
        for (int i = 0; i < 4; i++)
        {
            prop.attributeSps[i] = propTrans.FindChild("attribute" + i).GetComponent<UISprite>();
            UIEventListener.Get(prop.attributeSps[i].gameObject).onClick = this.clickProp;
            _allGameSceneButton.Add(propTrans.FindChild("attribute" + i).GetComponent<BoxCollider>());
            prop.useProgress[i] = propTrans.FindChild("progress" + i).GetComponent<UISprite>();
            prop.useProgress[i].gameObject.SetActive(false);
            prop.attributeAmount[i] = propTrans.FindChild("attributeAmount" + i).GetComponent<UILabel>();
            prop.attributeCost[i] = propTrans.FindChild("cost" + i).gameObject;
        }

        // 魔法电特效位置转换
        if (ownDeskIndex == 1)
        {
            // Places the battery-change particle for seats 1 to 3. Seats 2 and 3 also flip each
            // child particle system 180 degrees around x. getObjects runs only from Awake, where
            // ownDeskIndex is 0, so none of these branches runs there and the particle stays where
            // the scene placed it.
            changeBatteryParticle.transform.position = new Vector3(20.8f, 90, -23);
        }
        else if (ownDeskIndex > 1)
        {
            if (ownDeskIndex == 2)
            {
                changeBatteryParticle.transform.position = new Vector3(20.8f, 90, 23);
            }
            else
            {
                changeBatteryParticle.transform.position = new Vector3(-20.8f, 90, 23);
            }
            foreach (ParticleSystem p in changeBatteryParticle.GetComponentsInChildren<ParticleSystem>())
            {
                p.transform.eulerAngles = new Vector3(180, 0, 0);
            }
        }
        changeBatteryParticle.SetActive(false);

        //图标
        awardButton = transform.FindChild("awardButton").GetComponent<UIButton>();
        // The award button is found but kept hidden.
        awardButton.gameObject.SetActive(false);
        
        //位置触发器
        if (ownDeskIndex % 2 == 0)
        {
            // The renames must happen before the loop below, which finds area0 to area3 by name.
            // For an even seat, areaSelf becomes area0 and takes areaOtherLeft's position, and
            // areaOtherRight becomes area1. An odd seat mirrors this. The scene light is placed at
            // the negated position of the local area.
            transform.FindChild("areaSelf").name = "area0";
            transform.FindChild("areaOtherRight").name = "area1";
            //左下脚以及右上脚为默认的,即0和3号位置。对调左下脚对应的id，保持自己的右上脚为1（默认）
            transform.FindChild("area0").localPosition = transform.FindChild("areaOtherLeft").localPosition;
            _sceneLight.transform.localPosition = transform.FindChild("area0").localPosition * -1;
        }
        else
        {
            transform.FindChild("areaSelf").name = "area1";
            transform.FindChild("areaOtherLeft").name = "area0";
            transform.FindChild("area1").localPosition = transform.FindChild("areaOtherRight").localPosition;
            _sceneLight.transform.localPosition = transform.FindChild("area1").localPosition * -1;
        }

        for (int i = 0; i < 4; i++)
        {
            Area area = new Area();
            Transform areaTrans = this.transform.FindChild("area" + i);
            area.area = areaTrans.gameObject;
            area.coinCount = areaTrans.FindChild("userInfo/coinCount").GetComponent<UILabel>();
            area.diamondCount = areaTrans.FindChild("userInfo/diamondCount").GetComponent<UILabel>();
            area.level = areaTrans.FindChild("userInfo/level").GetComponent<UILabel>();
            area.gunValue = areaTrans.FindChild("muzzle/gunValue").GetComponent<UILabel>();
            area.nickName = areaTrans.FindChild("userInfo/nickName").GetComponent<UILabel>();
            area.bar = areaTrans.FindChild("userInfo/experienceBar").GetComponent<UIProgressBar>();
            area.experienceInfo = area.bar.GetComponent<UILabel>();

            area.bubbleBg = areaTrans.FindChild("bubbleBg").gameObject;
            Transform bubbleLabel = area.bubbleBg.transform.FindChild("Panel/bubbleLabel");
            area.bubbleLabel = bubbleLabel.GetComponent<UILabel>();
            TweenPosition tp = bubbleLabel.GetComponent<TweenPosition>();
            TweenPosition tp2 = area.bubbleLabel.gameObject.GetComponent<TweenPosition>();
            area.bubbleBg.SetActive(false);

            area.area.SetActive(false);
            area.specialBattery = areaTrans.FindChild("specialBattery").gameObject;
            // The special battery is moved up to the area's parent. GetMuzzlesParent deactivates
            // the area while a special battery is shown, and a child of an inactive object would
            // stay hidden.
            area.specialBattery.transform.parent = areaTrans.parent;
            area.specialBattery.SetActive(false);
            areas[i] = area;

            waitJoins[i] = transform.FindChild("waitJoin/waitJoin" + i).gameObject;
        }

        // For seats 2 and 3, the pairs 0/2 and 1/3 are swapped so that the local area lands at its
        // own index. For example, with ownDeskIndex 3 the odd branch renamed areaSelf to area1,
        // and the swap moves that area into areas[3].
        if (ownDeskIndex > 1)
        {
            gameInfo.swap<Area>(ref areas[0], ref areas[2]);
            gameInfo.swap<Area>(ref areas[1], ref areas[3]);
            gameInfo.swap<GameObject>(ref waitJoins[1], ref waitJoins[3]);
            gameInfo.swap<GameObject>(ref waitJoins[0], ref waitJoins[2]);
        }

        // mArea is taken after the swap, so it is always the area that was named areaSelf.
        mArea = areas[ownDeskIndex];
    }

    public void initScene()
    {
        // Restarts the guide at its first step and shows a fixed 10000 coins.
        Singleton<GuideDataMgr>.Instance.nowIndex = 0;

        currentDisplayCoinCount = 10000;

        setGameInfo(mGameInfo.UserSelf, mGameInfo.UserGameInfo);
        initAreaInfo(mArea, mGameInfo.UserSelf, mGameInfo.UserGameInfo);

        // Other players are placed by their own DeskIndex. Their lists are then cleared, so a
        // second call would not place them again.
        for (int i = 0; i < mGameInfo.OtherUserInfo.Count; ++i)
        {
            setGameInfo(mGameInfo.OtherUserInfo[i], mGameInfo.OtherUserGameInfo[i]);
            initAreaInfo(areas[mGameInfo.OtherUserGameInfo[i].DeskIndex], mGameInfo.OtherUserInfo[i], mGameInfo.OtherUserGameInfo[i]);
        }
        mGameInfo.OtherUserInfo.Clear();
        mGameInfo.OtherUserGameInfo.Clear();


        // Prop counts are set up before the prop flags are cleared. initOnlineAward has an empty
        // body.
        initProp();
        initOnlineAward();

        for (int i = 0; i < 4; i++)
        {
            hasSendPayProp[i] = false;
        }

        // Dictionary.Add throws ArgumentException on a duplicate key, so initScene can run only
        // once for each instance.
        _specialBgName.Add(21, "dizuo-chaonengpao");
        _specialBgName.Add(22, "dizuo-zuantoupao");
    }

    /// <summary>
    /// Plays only the tweens whose targets sit exactly at x 65 or -125. The float comparison is
    /// exact, so a target in the middle of a tween is skipped and nothing is played.
    /// </summary>
    public void hideButtonBar()
    {
        for (int i = 0; i < buttonBarPts.Length; ++i)
        {
            if (buttonBarPts[i].tweenTarget.transform.localPosition.x == 65)
            {
                buttonBarPts[i].Play(true);
                continue;
            }
            if (buttonBarPts[i].tweenTarget.transform.localPosition.x == -125)
            {
                buttonBarPts[i].Play(true);
                continue;
            }

        }
    }

    /// <summary>
    /// Works like hideButtonBar but matches targets at x -38 or 0. The two methods only affect a
    /// tween whose target is at one of their own positions.
    /// </summary>
    public void activeButtonBar()
    {
        for (int i = 0; i < buttonBarPts.Length; ++i)
        {
            if (buttonBarPts[i].tweenTarget.transform.localPosition.x == -38)
            {
                buttonBarPts[i].Play(true);
                continue;
            }

            if (buttonBarPts[i].tweenTarget.transform.localPosition.x == 0)
            {
                buttonBarPts[i].Play(true);
                continue;
            }
        }
    }

    /// <summary>
    /// Shows fixed starting values for coins, diamonds, level and gun value, with the real nickname
    /// and experience. Each call also resets the guide battery to (0, 0) and hides waitJoins[0].
    /// </summary>
    void initAreaInfo(Area area, userInfo user, userGameInfo userGame)
    {
        area.area.SetActive(true);

        area.coinCount.text = 10000+"";
        area.diamondCount.text = 10000 + "";
        area.nickName.text = user.NickName;
        area.level.text = "LV." + (0);
        area.gunValue.text = 10 + "";
        area.experienceInfo.text = user.CurrentExperience + "/" + user.NextTargetExperience;
        // Without this check, a target of zero would make the float division give Infinity or NaN
        // for the bar value. The text above is still written in that case.
        if (user.NextTargetExperience != 0)
        {
            area.bar.value = (float)user.CurrentExperience / user.NextTargetExperience;
        }


        // GuideBulletManager.setBattery(0, 0) runs once for each seat filled.
        MonoSingleton<GuideBulletManager>.Instance.setBattery(0, 0);

        waitJoins[0].SetActive(false);

    }

    /// <summary>
    /// 获取炮口的父节点，以便生成炮台（特殊炮台特殊处理）
    /// </summary>
    public Transform GetMuzzlesParent(int deskIndex, int batteryIndex)
    {
        // Returns the node under which the cannon should be built. A special battery hides the
        // normal area and its gun value, shows the moved specialBattery and skins its left and
        // right sprites from _specialBgName. A normal battery does the reverse.
        Transform tempGO = null;
        Area area = areas[deskIndex];

        if (Util.IsSpecialBattery(batteryIndex))
        {
            area.area.SetActive(false);
            area.specialBattery.SetActive(true);

            area.gunValue.gameObject.SetActive(false);
            tempGO = area.specialBattery.transform;

            Transform lChild = area.specialBattery.transform.FindChild("batteryLeft");
            if (lChild)
            {
                Singleton<AtlasMaster>.Instance.AssignSprite(lChild.GetComponent<UISprite>(), _specialBgName[batteryIndex]);
            }
            Transform rChild = area.specialBattery.transform.FindChild("batteryRight");
            if (rChild)
            {
                Singleton<AtlasMaster>.Instance.AssignSprite(rChild.GetComponent<UISprite>(), _specialBgName[batteryIndex]);
            }
        }
        else
        {
            area.area.SetActive(true);
            area.specialBattery.SetActive(false);

            tempGO = area.area.transform;

            area.gunValue.gameObject.SetActive(true);
        }

        return tempGO;
    }

    /// <summary>
    /// Turns off each super-weapon alpha tween and enables every collected button collider again.
    /// Null entries are skipped in both lists.
    /// </summary>
    void HideOweSuperWeaponTween()
    {
        for (int i = 0; i < _superWeaponTA.Count; i++)
        {
            if (_superWeaponTA[i] != null)
            {
                _superWeaponTA[i].enabled = false;
            }
        }
        for (int i = 0; i < _allGameSceneButton.Count; i++)
        {
            if (_allGameSceneButton[i] != null)
            {
                _allGameSceneButton[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// The runtime type of ob depends on type: long for coins, int for diamonds and gun value,
    /// object[] {current, target} of ints for experience, and byte for level. An unboxing cast
    /// needs the exact boxed type, otherwise it throws InvalidCastException.
    /// </summary>
    public void updateUserInfo(byte deskIndex, gameConfig.userInfoChangeType type, object ob)
    {
        switch (type)
        {
            case gameConfig.userInfoChangeType.CoinChanged:
                // For the local seat, ob is a delta added to the displayed count. For other seats
                // it is the new absolute value, which is also stored in mCoinCount.
                if (deskIndex == ownDeskIndex)
                {
                    currentDisplayCoinCount += (long)ob;
                    mArea.coinCount.text = currentDisplayCoinCount.ToString();


                    // The low-coin warning appears below 5 coins. The low-diamond warning below
                    // appears under 2 diamonds.
                    if (currentDisplayCoinCount < 5)
                    {
                        coinShort.SetActive(true);
                    }
                    else if (coinShort.activeSelf)
                    {
                        coinShort.SetActive(false);
                    }
                }
                else
                {
                    areas[deskIndex].coinCount.text = ((long)ob).ToString();
                    mCoinCount[deskIndex] = ((long)ob);
                }
                break;
            case gameConfig.userInfoChangeType.DiamondChanged:
                if (deskIndex == ownDeskIndex)
                {
                    int i = (int)ob;
                    if (i < 2)
                    {
                        diamondShort.SetActive(true);
                    }
                    else if (diamondShort.activeSelf)
                    {
                        diamondShort.SetActive(false);
                    }
                }
                areas[deskIndex].diamondCount.text = ((int)ob).ToString();
                break;
            case gameConfig.userInfoChangeType.ExperinenceChanged:
                // Experience is shown as current/target, with the bar set to their ratio. For
                // example, {30, 120} shows "30/120" and a bar value of 0.25.
                areas[deskIndex].experienceInfo.text = (int)((object[])ob)[0] + "/" + (int)((object[])ob)[1];
                areas[deskIndex].bar.value = (float)(int)((object[])ob)[0] / (int)((object[])ob)[1];
                break;
            case gameConfig.userInfoChangeType.LevelChanged:
                // The level is shown one above the received byte, so 0 shows as "LV.1".
                areas[deskIndex].level.text = "LV." + ((int)(byte)ob + 1).ToString();
                break;
            case gameConfig.userInfoChangeType.GunValueChanged:
                areas[deskIndex].gunValue.text = ((int)ob).ToString();
                break;
        }
    }

    public void addGun(GameObject go)
    {
        // Table of gun values. Only the last entry, 9999, skips the level-up step.
        int[] batterys = new int[] { 5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999 };
        int index = Array.IndexOf<int>(batterys, MonoSingleton<GuideBulletManager>.Instance.tempWeaponValue);
        // Array.IndexOf returns -1 for a value that is not in the table, which also passes this
        // check. So every value except 9999 opens the warehouse and the level-up dialog.
        if (index < 11)
        {
            GuidePanelUI.Instance.LevelUpTip.SetActive(false);
            this.clickWareHouse();
            LevelUpDialog.Instance.showLevelUp();
            // Adds a UIPanel with depth 11 to the level-up button so it draws above the dialog,
            // and then highlights it as the next guide step. The gun sound plays either way.
            LevelUpDialog.Instance.GetLevelUpButton().AddComponent<UIPanel>().depth = 11;
            StartCoroutine(GuidePanelUI.Instance.ShowHight(LevelUpDialog.Instance.GetLevelUpButton(), emGuideLayer.guide));
        }
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.ChangeGunValue);
    }

    public void subGun(GameObject go)
    {
    }


    public void clickWareHouse()
    {
        // Collapses the button bar, opens the warehouse dialog and plays the normal button sound.
        hideButtonBar();
        WareHouseDialogUI.Instance.Show();

        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }


    public void clickBack()
    {
        try
        {
            // Reports guide state "1", marks the guide as finished and resets the step. Any
            // exception is logged through NGUIDebug rather than thrown. HandleChangeGuideState
            // loads the next scene when that state comes back.
            NetMgr.GetSingletonPtr().SendGuideState("1");
            Singleton<GuideDataMgr>.Instance.isOver = true;
            Singleton<GuideDataMgr>.Instance.nowIndex = 0;
        }
        catch (Exception e)
        {
            NGUIDebug.Log(e);
        }
    }

    public void HandleChangeGuideState(MsgEntityGuideState guideState)
    {
        // Only state "1" is handled. It is stored as the integer 1, and then the middle scene is
        // loaded asynchronously.
        if (guideState.state == "1")
        {
            mGameInfo.HaveNORDETIAGuideAward = int.Parse(guideState.state);
            SceneMgr.Instance.EnterAsyncSceneByName("middleScene1");
        }
    }

    public void Cancellock()
    {
        // Turns the lock prop in slot 2 off. It restores the off sprite, stops the lock search,
        // hides the progress and clears bit 2, value 4, in CurrentProp.
        Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[2], _suodingStrs[0]);
        hasSendPayProp[2] = false;
        tryFindLockFish = false;
        prop.useProgress[2].gameObject.SetActive(false);
        mGameInfo.CurrentProp &= ~(1 << 2);
    }

    public void clickProp(GameObject go)
    {
        // The slot comes from the name suffix, so "attribute2" gives 2. A name without a numeric
        // suffix throws FormatException.
        byte index = Convert.ToByte(go.name.Substring("attribute".Length));
        if (index == 2)
        {
            if (!hasSendPayProp[index])
            {
                // Only slot 2 reacts, toggling the lock. Switching it on sets bit value 4, starts
                // the lock search and pauses the Hm of every fish in fishTable. Switching it off
                // undoes the flag, sprite, progress and bit, but leaves the fish paused. The click
                // sound plays for any slot.
                mGameInfo.CurrentProp |= (1 << index);
                Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[index], _suodingStrs[1]);
                hasSendPayProp[index] = true;
                tryFindLockFish = true;
                foreach (KeyValuePair<int, fishObject> t in MonoSingleton<fishManager>.Instance.fishTable)
                {
                    t.Value.Hm.Pause();
                }
                MonoSingleton<GuideFishControl>.Instance.isPause = false;
            }
            else
            {
                Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[index], _suodingStrs[0]);
                hasSendPayProp[index] = false;
                prop.useProgress[index].gameObject.SetActive(false);
                mGameInfo.CurrentProp &= ~(1 << index);
                tryFindLockFish = false;
            }
        }
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton);
    }

    /// <summary>
    /// 如果本轮有使用道具，是否打开自动开炮
    /// </summary>
    public void toggelAutoFire(bool flag)
    {
        if (flag)
        {
            // Slot 1 uses bit value 2. useAutoFireProp is called both when turning on and when
            // turning off. The hasSendPayProp guard means repeating the same flag does nothing.
            if (!hasSendPayProp[1])
            {
                mGameInfo.CurrentProp |= (1 << 1);
                hasSendPayProp[1] = true;
                Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[1], _suodingStrs[1]);
                MonoSingleton<bulletManager>.Instance.useAutoFireProp();
            }
        }
        else
        {
            if (hasSendPayProp[1])
            {
                Singleton<AtlasMaster>.Instance.AssignSprite(prop.attributeSps[1], _suodingStrs[0]);
                hasSendPayProp[1] = false;
                mGameInfo.CurrentProp &= ~(1 << 1);
                MonoSingleton<bulletManager>.Instance.useAutoFireProp();
            }
        }
    }

    int avoidLockFishId = -2;
    /// <summary>
    /// Starts the lock search again, passing the fish id that changeLockFish should avoid.
    /// </summary>
    public void toggleFindLockFish(int id)
    {
        tryFindLockFish = true;
        avoidLockFishId = id;
    }

    public void updatePropAmount(byte propType)
    {
        // Copies the stored count into the slot. A count of zero hides the number and shows the
        // cost object; any other count does the reverse.
        prop.currentDisplayPropAmount[propType] = mGameInfo.UserSelf.PropAmount[propType];
        prop.attributeAmount[propType].text = prop.currentDisplayPropAmount[propType].ToString();
        if (prop.currentDisplayPropAmount[propType] == 0)
        {
            prop.attributeAmount[propType].gameObject.SetActive(false);
            prop.attributeCost[propType].gameObject.SetActive(true);
        }
        else
        {
            prop.attributeAmount[propType].gameObject.SetActive(true);
            prop.attributeCost[propType].gameObject.SetActive(false);
        }
    }

    void initProp()
    {
        for (int i = 0; i < 4; i++)
        {
            // Slot 2 is skipped, so its amount label and cost object keep their scene state.
            if (i == 2) continue;
            updatePropAmount((byte)i);
        }
    }

    void initOnlineAward()
    {
    }

    #region 升级相关
    bool sendIntoDeskOK;
    #endregion

    #region 领取奖励

    public void handleGetAwardOk()
    {
    }
    #endregion

    public void showBingo(long coin, int index)
    {
        // Hands the coin amount and index straight to the bingo control.
        bingoControl.showBingo(coin, index);

    }

    // 武器升级
    public void IsShowWeaponUp(bool bShow)
    {
    }

    public void ShowNewGuideAward()
    {
    }

    public Vector3 GetUIIconPos(Global.emUIIcon icon, int type = -1)
    {
        // type is a desk index for player icons and a slot index for prop icons. Leaving the
        // default of -1 with those cases throws IndexOutOfRangeException. Any other icon returns
        // Vector3.zero.
        GameObject target = null;
        switch (icon)
        {
            case Global.emUIIcon.turnTable:
                target = turnTableObj;
                break;
            case Global.emUIIcon.player:
                target = areas[type].area.gameObject;
                break;
            case Global.emUIIcon.prop:
                target = prop.attributeSps[type].gameObject;
                break;
        }
        if (target == null)
        {
            return Vector3.zero;
        }
        return Global.GetUIToWorldPos(target);
    }
}
