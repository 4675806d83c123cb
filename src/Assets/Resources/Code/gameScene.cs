/*
 * Drives the in-game HUD for a four-seat table and is reached by other code as a singleton and
 * through gameInfo.GameScene. Awake fixes the canvas height and calls getObjects, which caches
 * every widget, mirrors the self panel to the correct side and orders the per-seat areas by server
 * desk index. Start then runs initScene, which fills the areas for the local player and any
 * players already seated from the shared gameInfo. After that, Update and the network and click
 * handlers keep the areas, the coin counter, the online award button and the props in step with
 * gameInfo. The props share the gameInfo.CurrentProp bitmask, where bit i is prop type i: clicks
 * and useProp set a bit, and the countdown coroutine or a special battery switch clears it. Awake
 * must run before Start, because initScene reads mArea, coinShort and the prop arrays that
 * getObjects fills.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MileZa.Net;

public class gameScene : MonoSingleton<gameScene>
{
	/// <summary>
	/// Cached widgets for one seat. The bubble fields drive that seat's chat bubble: bubbleEnd
	/// compares the label's y with finalY, and bubbleScrollEnd holds the pending hide coroutine so
	/// it can be stopped before a new one starts.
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
		/// <summary>
		/// Starts true, and waitBubbleScrollEnd sets it back to true once the bubble has been
		/// hidden and reset.
		/// </summary>
		public bool isBubbleOver = true;
		public Coroutine bubbleScrollEnd;
	}
    public UIGrid commonUseGrid;
    private GameObject _rechargeButton;
    private GameObject _superWeaponButton;
    private GameObject _firstLoginAwardTips;
    private GameObject _weaponFocusTips;
    private GameObject _wareHouseTips;
    private GameObject _popToolsTips;
	
    private bool isAddCoinAnimationPlay = false;

	/// <summary>
	/// Set by ChangeSpecialBattery and cleared by DischangeSpecialBattery. While it is true, every
	/// running waitPropUseOver countdown ends after its next frame.
	/// </summary>
	private bool _isUsePropTimeStop = false;

	//自己所在的座位
	public byte ownDeskIndex;

	//是否已发送进入座位完成
	private bool sendIntoDeskOK;

	//道具是否已发送购买请求
	private bool[] hasSendPayProp = new bool[4];

	/// <summary>
	/// Shared game state. Seats, coins, props, battery types and table id are all read from and
	/// written to this one instance.
	/// </summary>
	private gameInfo mGameInfo = gameInfo.getInstance();
	
	/// <summary>
	/// Controls the coin counting animation run by Update. Each set, whether to true or false, also
	/// recomputes the per-frame step.
	/// </summary>
	public bool IsAddCoinAnimationPlay
	{
		get { 
			return isAddCoinAnimationPlay; 
		}
		set { 
			isAddCoinAnimationPlay = value; 
			// The step is one tenth of the gap between the real and the shown coins. With a real
			// value of 1000 and 800 shown, the step is 20, so Update reaches the target in 10
			// frames. A gap below 10 divides to 0 and is forced to 1. A negative gap gives a
			// negative step, but Update then snaps straight to the real value.
			addCoinRange = (mGameInfo.UserSelf.CoinCount - currentDisplayCoinCount)/10;
			if(addCoinRange == 0)
				addCoinRange = 1;
		}
	}
	
	//线性插值积分器
	//小于当前走的值
	private long addCoinRange;
	//表现值
	public long currentDisplayCoinCount;

	/// <summary>
	/// After getObjects these are indexed by server desk index, not by screen position, and
	/// areas[ownDeskIndex] is always the self panel.
	/// </summary>
	public Area[] areas = new Area[4];
	
	GameObject batteryTip;
	//金币不足提示
	GameObject coinShort;
	//钻石不足提示
	GameObject diamondShort;
	//领取奖励按钮
	private UIButton awardButton;
	//在线奖励倒计时文字
	UILabel awardLeftTime;
	//在线奖励可领取数额
	UILabel awardAmount;
	//增加单炮倍数按钮
	UIButton addGunButton;
	//减少单炮倍数按钮
	UIButton subGunButton;
	//吃炮碰撞盒
	Collider batteryCollider;

	//场景内的所有按钮
	List<BoxCollider> _allGameSceneButton;
	
	//所有特殊炮台动态光效
	List<TweenAlpha> _superWeaponTA;
	//特殊炮台底光
	GameObject _sceneLight;
	
	//当前进入的区域
	public Area mArea = new Area();
	//等待加入游戏的用户图片
	GameObject[] waitJoins = new GameObject[4];
	//奖励冒烟火箭尾部
	GameObject changeBatteryParticle;
	//左侧动画工具栏
	UIPlayTween[] buttonBarPts;
	//level up

	//等级奖励tip
	GameObject levelUpTipDialog;
	/// <summary>
	/// Popup shown by showLevelUpTipDialog. levelUpLevel, levelUpIcon and levelUpAwardDescribe are
	/// its parts.
	/// </summary>
	GameObject levelUpTip;
	//具体数值，等级
	UILabel levelUpLevel;
	//等级图片，等级
	UISprite levelUpIcon;
	UILabel levelUpAwardDescribe;

	//消息显示区域
	GameObject noticeBg;
	UILabel noticeLabel;
	//消息列表
	List<string> noticeList = new List<string>();
	//消息是否显示完成
	bool allNoticeHasEnd = true;
	
	//转盘按钮
	private GameObject turnTableObj;
	/// <summary>
	/// Turntable glow tweens. getObjects disables them, and PlayTurnTableTween runs them for one
	/// second.
	/// </summary>
	private TweenAlpha turnTableButtomTweenAlpha;
	private TweenAlpha turnTableTopTweenAlpha;
	private TweenScale turnTableTopTweenScale;
	private TweenRotation turnTableTopTweenRotation;
	
	//相应用户区域是否拿入游戏
	public bool[] HasPlayer
	{
		// Returns the internal array itself, so a caller's writes change this scene's state.
		get { return mHasPlayer; }
	}
	
    public string[] PlayerNickName
    {
        get { return mPlayerNickName; }
    }

	public long[] CoinCount
	{
		get { return mCoinCount; }
	}
	
	public int[] WeaponType
	{
		get { return mWeaponType; }
	}
	
	/// <summary>
	/// These arrays are indexed by desk index (0 to 3) and filled by setGameInfo. updateUserInfo
	/// keeps mCoinCount current only for other seats.
	/// </summary>
	bool[] mHasPlayer = new bool[4];
    [HideInInspector]
    public string[] mPlayerNickName = new string[4];
	long[] mCoinCount = new long[4];
	int[] mWeaponType= new int[4];
	/// <summary>
	/// Desk index to user id for the other players. handleSomeoneQuit uses it to ignore a quit for
	/// a user who no longer holds that seat. The local seat's entry is never written here.
	/// </summary>
	int[] _userIds = new int[4];

	/// <summary>
	/// info.DeskIndex must be 0 to 3, or the array writes throw.
	/// </summary>
	void setGameInfo(userInfo user, userGameInfo info)
	{
		int index = (int)info.DeskIndex;
		mHasPlayer[index] = true;
        mPlayerNickName[index] = user.NickName;
		mCoinCount[index] = user.CoinCount;
		mWeaponType[index] = info.WeaponType;
	}
	
	//分辨率自适应
	//这里的做法是根据当前屏幕的宽度和设定的宽对比得到当前高和设定高的比率值
	//然后把当前的宽乘以这个比率，得出来的值作为画布的高
	//节目效果就是画布的高会被等比拉伸为当前分辨率的宽，高度也会同比拉伸
	static void AdaptiveUI(){
		// Design resolution. Screens taller than 16:9 get a larger manual height so the full 1280
		// design width fits.
		int width = 1280;
		int height = 720;
		
		UIRoot mUIRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
		if(mUIRoot != null){
			// Example: 1024x768 gives 0.75 > 0.5625, so manualHeight = round(1280 / 1024 * 768) =
			// 960. At 1920x1080 the ratios are equal, the test fails and the height stays 720.
			if(Convert.ToSingle(Screen.height) / Screen.width > Convert.ToSingle(height) / width){
				mUIRoot.manualHeight = Mathf.RoundToInt(Convert.ToSingle(width) / Screen.width * Screen.height);
			}else{
				mUIRoot.manualHeight = height;
			}
		}
	}
	
	/// <summary>
	/// Index 0 is assigned when the lock or auto-fire toggle turns off, and index 1 when it turns
	/// on.
	/// </summary>
	private string[] _suodingStrs = new string[] {
			"suoding_1",
			"suoding_2"
		};

	//特殊炮台底座图片
	private Dictionary<int, string> _specialBgName = new Dictionary<int, string>();
	
	/// <summary>
	/// Runs before Start. ownDeskIndex must be read before getObjects, which uses it to mirror the
	/// layout and order the areas.
	/// </summary>
	protected override void Awake()
	{
        base.Awake();
		//分辨率自适应
		Screen.SetResolution(Screen.width, Screen.height, true);
		// Re-applies the current size in fullscreen, then adapts the UIRoot height.
		AdaptiveUI();
		ownDeskIndex = mGameInfo.UserGameInfo.DeskIndex;
		
		getObjects();

    }
	
	// Use this for initialization
	void Start () {
		//创建该对象的Ui根节点
		SceneMgr.Instance.SetUIRoot(this.transform.parent.GetComponent<UIRoot>());
		
		// Registers this scene on gameInfo so network handlers can reach it. OnDestroy clears the
		// reference again.
		mGameInfo.CurrentState = gameConfig.GameState.OnGame;
		mGameInfo.GameScene = this;
		// Needs the widgets that getObjects cached during Awake.
		initScene ();
		// Shows the battery tip for three seconds, then hides it.
		StartCoroutine(waitDisableBatteryTip());
		if (!mGameInfo.HasEnterDesk)
		{
		    mGameInfo.HasEnterDesk = true;
		}
		gameInfo.getInstance().setVisibleScreen();
		
		// Makes the first Update send the in-desk acknowledgement exactly once for this scene
		// instance.
		sendIntoDeskOK = false;
		
		hideButtonBar();


		// These tips are looked up in Start rather than getObjects. ShowFirstLoginAwardUI and the
		// click handler use them, so they are null until Start has run.
		_wareHouseTips = Util.Child(transform, "wareHouseTip");
		_wareHouseTips.SetActive(false);

		_popToolsTips = Util.Child(transform, "PopToolsTip");
		_popToolsTips.SetActive(false);


		_firstLoginAwardTips = Util.Child(transform, "firstLoginAwardTips");
		// The description text is looked up by id in the CSV string dictionary.
		Util.Get<UILabel>(_firstLoginAwardTips, "Label_desc").text = Util.LoadStringCsvFromDict(3053);
		// The OK button, the mask and the close sprite all share this handler, so any of them
		// closes all three tips.
		UIEventListener.Get(Util.Child(_firstLoginAwardTips, "Button_ok")).onClick = OnShowFirstLoginAwardUIClick;
		
		UIEventListener.Get(Util.Child(_firstLoginAwardTips, "Mask")).onClick = OnShowFirstLoginAwardUIClick;
    	
		UIEventListener.Get(Util.Child(_firstLoginAwardTips, "Sprite_close")).onClick = OnShowFirstLoginAwardUIClick;
		
		_firstLoginAwardTips.SetActive(false);
	}

    /// <summary>
    /// Hides together the same three tips that ShowFirstLoginAwardUI shows together.
    /// </summary>
    public void OnShowFirstLoginAwardUIClick(GameObject go)
    {
        _firstLoginAwardTips.SetActive(false);
		_wareHouseTips.SetActive(false);
		_popToolsTips.SetActive(false);
    }

	//首次赠送弹框
	public void ShowFirstLoginAwardUI()
	{
		_firstLoginAwardTips.SetActive(true);
		_wareHouseTips.SetActive(true);
		_popToolsTips.SetActive(true);
	}

	//武器指引小手文字描述赠送弹框
	public void ShowGuidTips(){
		_weaponFocusTips.SetActive(true);
	}
	public void CloseGuidTips(){
		_weaponFocusTips.SetActive(false);
	}
	
	/// <summary>
	/// Started from Start, so the tip appears on every entry to the scene.
	/// </summary>
	IEnumerator waitDisableBatteryTip()
	{
		batteryTip.SetActive(true);
		yield return new WaitForSeconds(3.0f);
		batteryTip.SetActive(false);
	}

	//bingo动画--------------------
	public UIBingoControl bingoControl;
	/// <summary>
	/// Forwards to the Inspector-assigned control, which must be set or this call throws.
	/// </summary>
	public void showBingo(long coin, int index){
		bingoControl.showBingo(coin, index);
	}
	//--------------------------


	void Update ()
	{
		// The flag is set right after the send, so the acknowledgement goes out once per scene
		// instance and not every frame.
		if (!sendIntoDeskOK)
		{
		    //发送网络协议，通知自己已经进入籍
			NetMgr.GetSingletonPtr().SendInDeskOk(mGameInfo.UserGameInfo.TableId, mGameInfo.UserGameInfo.DeskIndex);
			sendIntoDeskOK = true;
		}
		
		//按下返回按钮
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape is ignored while a load is running, so a second scene switch is not
			// requested.
			if(!LoadingUI.Instance.IsLoading)
			{
				//进入过渡场景
				SceneMgr.Instance.EnterToMiddleSceneAsync(mGameInfo.UserGameInfo.TableId);
			}
		}
			
		// While the online award is unfinished, every frame shows the amount and either enables
		// the button (timer at 0) or shows the countdown. Any disable done elsewhere, such as in
		// clickAward, lasts only until this line runs again. Once the award is finished, the else
		// branch runs a single time, because it hides awardAmount, which its own condition tests.
		if (!mGameInfo.onlineAwardFinished)
		{
		    //在线时间未达到
		    awardAmount.gameObject.SetActive(true);
			awardAmount.text = mGameInfo.onlineAwardNowAward + "";
		    if (mGameInfo.getOnlineAwardTimeLeft() == 0)
		    {
		        //已经到达时间，可领奖状态
		        awardButton.isEnabled = true;
				awardLeftTime.text = Util.LoadStringCsvFromDict(1556);
		    }
		    else
		    {
		        //不可领奖
		        awardButton.isEnabled = false;
				awardLeftTime.text = Global.Instance.getTimeFormat(mGameInfo.getOnlineAwardTimeLeft());
		    }
		}
		else if (awardAmount.gameObject.activeSelf)
		{
		    //当前所有可领奖励已全部领取
		    awardAmount.gameObject.SetActive(false);
		    awardButton.isEnabled = false;
		    awardLeftTime.text = Util.LoadStringCsvFromDict(1555);
		}
		
		//动画显示区
		if (IsAddCoinAnimationPlay)
		{
			//变化中，小于真实值
			if(currentDisplayCoinCount < mGameInfo.UserSelf.CoinCount)
			{
				// Moves the shown value by the step from IsAddCoinAnimationPlay's setter.
				currentDisplayCoinCount += addCoinRange;
			}
			
			//当显示数值大于或者等于实际值时，停止动画播放
			if(currentDisplayCoinCount >= mGameInfo.UserSelf.CoinCount)
			{
				// Snaps to the real value, because the last step can overshoot. Setting the
				// property false also recomputes the step, which is harmless here.
				currentDisplayCoinCount = mGameInfo.UserSelf.CoinCount;
				IsAddCoinAnimationPlay = false;
			}
			
			mArea.coinCount.text = currentDisplayCoinCount.ToString();
			
			//只要条件发便就开始隐藏提示显示框
			if(currentDisplayCoinCount > 5)
			{
				// Update hides the coin-short warning only above 5, while initScene and
				// updateUserInfo show it below 5. At exactly 5 it keeps its current state.
				if(coinShort.activeInHierarchy)
					coinShort.SetActive(false);
			}
		}
		else
		{
			// Outside the animation, the shown value follows UserSelf.CoinCount every frame. Any
			// change written to currentDisplayCoinCount elsewhere therefore lasts only until the
			// next Update, and the label itself is not rewritten here.
			currentDisplayCoinCount = mGameInfo.UserSelf.CoinCount;
		}
		
		// Retries every frame until bulletManager reports that a lock target was found, skipping
		// avoidLockFishId.
		if(tryFindLockFish)
		{
			tryFindLockFish = !bulletManager.Instance.changeLockFish(avoidLockFishId);
		}
	}
	
	//清除（最好还要主动清除相应的内存对象）
	void OnDestroy()
	{
		// Clears the back-reference so gameInfo does not keep pointing at a destroyed scene.
		mGameInfo.GameScene = null;
	}

	/// <summary>
	/// Caches widgets by hierarchy path. Each path must exist in the prefab, because a missing one
	/// returns null and the chained call throws.
	/// </summary>
	void getObjects()
	{
		
		// Colliders that ShowOweSuperWeaponTween disables and HideOweSuperWeaponTween re-enables.
		_allGameSceneButton = new List<BoxCollider>();
		
		//动画左侧工具栏按钮
		GameObject arrow = transform.FindChild("Menu/buttonBar/arrow").gameObject;
		// Every UIPlayTween on the arrow. hideButtonBar and activeButtonBar filter them by their
		// target's x position.
		buttonBarPts = arrow.GetComponents<UIPlayTween>();
		_allGameSceneButton.Add(arrow.GetComponent<BoxCollider>());
		//右下角充值按钮
		_rechargeButton = transform.FindChild("rechargeButton").gameObject;
		UIEventListener.Get(_rechargeButton).onClick = clickShop;
		_allGameSceneButton.Add(_rechargeButton.GetComponent<BoxCollider>());
		
		Transform otherButtonBar =  transform.FindChild("Menu/otherButtonBar");

		//右下角超级武器按钮
		_superWeaponButton = otherButtonBar.FindChild("superWeaponButton").gameObject;
		UIEventListener.Get(_superWeaponButton).onClick = ClickSuperWeapon;
		// Both buttons start hidden, and nothing in this class shows them again.
		_superWeaponButton.SetActive(false);
		_allGameSceneButton.Add(_superWeaponButton.GetComponent<BoxCollider>());
		
		//转盘
		turnTableObj = otherButtonBar.FindChild("turnTableButton").gameObject;
		UIEventListener.Get(turnTableObj).onClick = OnTurnTableClick;
		turnTableObj.SetActive(false);
		_allGameSceneButton.Add(turnTableObj.GetComponent<BoxCollider>());
		//地面光晕
		turnTableButtomTweenAlpha = turnTableObj.transform.FindChild("buttomLight").GetComponent<TweenAlpha>();
		turnTableButtomTweenAlpha.gameObject.SetActive(false);
		turnTableButtomTweenAlpha.enabled = false;
		//转盘上的三个动画工具
		Transform temp = turnTableObj.transform.FindChild("topLight");
		turnTableTopTweenAlpha = temp.GetComponent<TweenAlpha>();
		turnTableTopTweenScale = temp.GetComponent<TweenScale>();
		turnTableTopTweenRotation = temp.GetComponent<TweenRotation>();
		//动画关闭
		turnTableTopTweenAlpha.enabled = false;
		turnTableTopTweenScale.enabled = false;
		turnTableTopTweenRotation.enabled = false;
		turnTableTopTweenAlpha.gameObject.SetActive(false);
		
		//消息提示文字
		noticeBg = transform.FindChild("noticeBg").gameObject;
		noticeLabel = noticeBg.transform.FindChild("Panel/Label").GetComponent<UILabel>();
		noticeBg.SetActive(false);
		
		//游戏区域信息界面对象
		Transform area = transform.FindChild("areaSelf");
		// The gun multiplier buttons step through the fixed ladder in addGun and subGun.
		addGunButton = area.FindChild("addGun").GetComponent<UIButton>();
		UIEventListener.Get(addGunButton.gameObject).onClick = addGun;
		subGunButton = area.FindChild("subGun").GetComponent<UIButton>();
		UIEventListener.Get(subGunButton.gameObject).onClick = subGun;
		batteryCollider = area.FindChild("muzzle").collider;
		coinShort = area.FindChild("coinShort").gameObject;
		coinShort.SetActive(false);
		diamondShort = area.FindChild("diamondShort").gameObject;
		diamondShort.SetActive(false);
		// Glow under the special battery. Its children's TweenAlpha components are collected
		// below.
		_sceneLight = area.FindChild("specialBattery/Sprite_Light").gameObject;
		//炮台升级图标
		batteryTip = area.FindChild("batteryTip").gameObject;
		batteryTip.SetActive(false);
		
		_superWeaponTA = new List<TweenAlpha>();
		
		//武器tips
		_weaponFocusTips = area.FindChild("wareHouseTip").gameObject;
		
		TweenAlpha tempTA;
		// Children without a TweenAlpha are skipped. Each kept tween gets a one-second duration.
		for (int i = 0; i < _sceneLight.transform.childCount; i++)
		{
			tempTA = _sceneLight.transform.GetChild(i).GetComponent<TweenAlpha>();
			if (tempTA != null)
			{
				tempTA.duration = 1.0f;
				_superWeaponTA.Add(tempTA);
			}
		}
		
        // A global search by path, not a search under this transform.
        changeBatteryParticle = GameObject.Find("littleThingParent/changeBatteryParticle");
		
		//显示升级提示信息
		levelUpTipDialog = transform.FindChild("levelUpTipDialog").gameObject;
		levelUpTip = levelUpTipDialog.transform.FindChild("levelUpTip").gameObject;
		levelUpLevel = levelUpTip.transform.FindChild("level").GetComponent<UILabel>();
		levelUpAwardDescribe = levelUpTip.transform.FindChild("describe").GetComponent<UILabel>();
		levelUpIcon = levelUpTip.transform.FindChild("icon").GetComponent<UISprite>();
		levelUpTipDialog.SetActive(false);
		
		
		
		//游戏中左边的操作机以及提示
		//附属工具类
		Transform prop = transform.FindChild("prop");

		// Children are named attribute0 to attribute3. clickProp parses the digit after the
		// nine-character prefix, so "attribute2" gives prop 2, and the names must keep that form.
		for (int i = 0; i < 4; i++)
		{
			this.prop.attributeSps[i] = prop.FindChild("attribute" + i).GetComponent<UISprite>();
			UIEventListener.Get(this.prop.attributeSps[i].gameObject).onClick = clickProp;
			_allGameSceneButton.Add(prop.FindChild("attribute" + i).GetComponent<BoxCollider>());
			//消耗倒计时界面
			this.prop.useProgress[i] = prop.FindChild("progress" + i).GetComponent<UISprite>();
			this.prop.useProgress[i].gameObject.SetActive(false);
			//属性道具数量
			this.prop.attributeAmount[i] = prop.FindChild("attributeAmount" + i).GetComponent<UILabel>();
			//属性道具消耗提示
			this.prop.attributeCost[i] = prop.FindChild("cost" + i).gameObject;
		}
		
		
		
		//游戏左侧显示器的左侧
		Transform prop1 = transform.FindChild("prop/Bomb");
		// The bomb menu starts closed, and BombButton toggles it.
		_bombMenu = prop1.FindChild("BombMenu").gameObject;
        _bombMenu.SetActive(false);
		_bombButton = prop1.FindChild("BombButton").gameObject;
		GameObject _bomObj = _bombMenu.transform.FindChild("BombObj").gameObject;
		// Clones the BombObj template once per bomb item. The clones are named Bomb0 to Bomb4, and
		// onBombPropClick parses that number back into an index into _bombPropArr.
		for (int i = 0; i < _bombPropArr.Length; i++) {
			prop1 = Instantiate(_bomObj.transform) as Transform;
			prop1.name = "Bomb"+i;
			prop1.parent = _bombMenu.transform;
			prop1.localScale = Vector3.one;
			// Stacks the buttons 91 units apart from y 189: Bomb0 sits at 189, Bomb1 at 98 and
			// Bomb4 at -175.
			prop1.localPosition = new Vector3(-5, 189-i*91, 0);
			prop1.FindChild("SpriteNumBg").gameObject.SetActive(true);
			// Count labels are keyed by item id, not by button index.
			_lbBombNum.Add(_bombPropArr[i], prop1.FindChild("SpriteNumBg/LabelNum").GetComponent<UILabel>());
			string key = CSVLoadMgr.Instance.m_ItemCsv.GetIconName(_bombPropArr[i]);
			AtlasMaster.Instance.AssignSprite(prop1.GetComponent<UISprite>(), key);
			UIButton btn = prop1.gameObject.GetComponent<UIButton>();
			// The hover and pressed sprites are the normal sprite's key with "2" appended.
			btn.txtNormalSprite = key;
			btn.txtHoverSprite = key+"2";
			btn.txtPressedSprite = key+"2";
			UIEventListener.Get(prop1.gameObject).onClick = onBombPropClick;
		}
		// The template is hidden once all clones exist.
		_bomObj.SetActive(false);
		UIEventListener.Get(_bombButton.gameObject).onClick = onBombButtonClick;
        // The menu is closed at this point, so this only sets the closed button sprite.
        refreshBomeProp();
        
		
		
		// Seat 0 keeps the particle's scene position. Seat 1 moves to x 20.8, z -23. Seats 2 and 3
		// move to z 23, and every child particle system is also rotated 180 degrees about x.
		if(ownDeskIndex == 1)
		{
			changeBatteryParticle.transform.position = new Vector3(20.8f, 90, -23f);
		}
		else if(ownDeskIndex > 1)
		{
			if(ownDeskIndex == 2)
				changeBatteryParticle.transform.position = new Vector3(20.8f, 90, 23);
			else
				changeBatteryParticle.transform.position = new Vector3(-20.8f, 90, 23);
				
			ParticleSystem[] pss = changeBatteryParticle.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem ps in pss)
			{
				ps.transform.eulerAngles = new Vector3(180f, 0, 0);
			}
		}
		
		changeBatteryParticle.SetActive(false);
		
		//在线奖励按钮
		awardButton = transform.FindChild("awardButton").GetComponent<UIButton>();
		awardLeftTime = awardButton.transform.FindChild("awardTime").GetComponent<UILabel>();
		awardAmount = awardButton.transform.FindChild("awardAmount").GetComponent<UILabel>();
		_allGameSceneButton.Add(transform.FindChild("awardButton").GetComponent<BoxCollider>());
		//设置玩家的区域
		if(ownDeskIndex % 2 == 0)
		{
			// For an even seat, the self panel becomes area0 and takes areaOtherLeft's position,
			// and areaOtherRight becomes area1. The odd branch mirrors this.
			transform.FindChild("areaSelf").name = "area0";
			transform.FindChild("areaOtherRight").name = "area1";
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
		
		//游戏中所有玩家信息
		for(int i = 0; i < 4 ; i++)
		{
			// Each iteration reads a container named area0 to area3, so after the renames above
			// the hierarchy must hold exactly one of each.
			Area area1 = new Area();
			Transform container = transform.FindChild("area" + i);
			area1.area = container.gameObject;
			area1.coinCount = container.FindChild("userInfo/coinCount").GetComponent<UILabel>();
			area1.diamondCount = container.FindChild("userInfo/diamondCount").GetComponent<UILabel>();
			area1.level = container.FindChild("userInfo/level").GetComponent<UILabel>();
			area1.gunValue = container.FindChild("muzzle/gunValue").GetComponent<UILabel>();
			area1.nickName = container.FindChild("userInfo/nickName").GetComponent<UILabel>();
			area1.bar = container.FindChild("userInfo/experienceBar").GetComponent<UIProgressBar>();
			// The experience text is a UILabel on the same object as the bar.
			area1.experienceInfo = area1.bar.GetComponent<UILabel>();
			area1.bubbleBg = container.FindChild("bubbleBg").gameObject;
			Transform p = area1.bubbleBg.transform.FindChild("Panel/bubbleLabel");
			area1.bubbleLabel = p.GetComponent<UILabel>();
			// Both the bar label's end and the bubble control route to bubbleEnd, which works out
			// the seat from the tweening object's name.
			TweenPosition bubbleLabelTP = p.GetComponent<TweenPosition>();
			bubbleLabelTP.AddOnFinished(bubbleEnd);
			
			// 表情控制
			TweenPosition bubbleTP = area1.bubbleLabel.gameObject.GetComponent<TweenPosition>();
			bubbleTP.AddOnFinished(bubbleEnd);
			
			area1.bubbleBg.SetActive(false);
			area1.area.SetActive(false);
			//特殊台
			area1.specialBattery = container.FindChild("specialBattery").gameObject;
			// Moved out of the area so that GetMuzzlesParent can deactivate the area without also
			// hiding the special battery beneath it.
			area1.specialBattery.transform.parent = container.parent;
			area1.specialBattery.SetActive(false);
			
			areas[i] = area1;
			
			
			waitJoins[i] = transform.FindChild("waitJoin/waitJoin" + i).gameObject;
		}
		
		//设置玩家所在区域
		if(ownDeskIndex > 1)
		{
			// For seats 2 and 3 the lists are swapped 0↔2 and 1↔3. Example: at seat 2 (even), the
			// self panel was renamed area0, and the swap puts it at areas[2]. At seat 3 it was
			// area1 and ends at areas[3]. Either way, mArea below is the self panel.
			gameInfo.swap(ref areas[0], ref areas[2]);
			gameInfo.swap(ref areas[1], ref areas[3]);
			gameInfo.swap(ref waitJoins[1], ref waitJoins[3]);
			gameInfo.swap(ref waitJoins[0], ref waitJoins[2]);
		}
		
		mArea = areas[ownDeskIndex];
	}
	
	//已经进入房间
	public void initScene()
	{
		// The shown coin value starts equal to the real one, so no animation runs on entry.
		currentDisplayCoinCount = mGameInfo.UserSelf.CoinCount;
		//金币不足提示
		if(currentDisplayCoinCount < 5)
		{
			coinShort.SetActive(true);
		}
		
		//加入游戏的双方的相应基本情况（主要不包含金币，已经对炮台信息进行设置）
		setGameInfo(mGameInfo.UserSelf, mGameInfo.UserGameInfo);
		// The local seat is filled first. The other players come from gameInfo's parallel lists,
		// whose entry i describes one player.
		initAreaInfo(mArea, mGameInfo.UserSelf, mGameInfo.UserGameInfo);
		//初始化所有附属台主
		for (int i = 0; i < mGameInfo.OtherUserInfo.Count; i++)
		{
		    // The user id is stored so handleSomeoneQuit can match later quits.
		    _userIds[mGameInfo.OtherUserGameInfo[i].DeskIndex] = mGameInfo.OtherUserInfo[i].UserId;
		    setGameInfo(mGameInfo.OtherUserInfo[i], mGameInfo.OtherUserGameInfo[i]);
			initAreaInfo(areas[(int)mGameInfo.OtherUserGameInfo[i].DeskIndex], mGameInfo.OtherUserInfo[i], mGameInfo.OtherUserGameInfo[i]);
		}
		
        // The lists are emptied once applied.
        mGameInfo.OtherUserInfo.Clear();
        mGameInfo.OtherUserGameInfo.Clear();
		//道具初始化
		initProp();
        // All pending-purchase flags start cleared.
        for (int i = 0; i < 4; i++)
        {
            hasSendPayProp[i] = false;
        }

        // These are the base sprites GetMuzzlesParent looks up for special batteries. A special
        // type missing here makes that lookup throw. Dictionary.Add also throws if initScene runs
        // twice on the same instance.
        _specialBgName.Add(21, "dizuo-chaonengpao");
        _specialBgName.Add(22, "dizuo-zuantoupao");
    }
	
	//播放动画（左侧工具栏收进去）
	public void hideButtonBar ()
	{
		// Plays forward only the tweens whose target rests exactly at x 65 or -125. A target
		// anywhere else, including one that is mid-tween, is skipped.
		for (int i = 0; i < buttonBarPts.Length; i++)
		{
		    if (buttonBarPts[i].tweenTarget.transform.localPosition.x == 65f)
		    {
		        buttonBarPts[i].Play(true);
			}
		    else if (buttonBarPts[i].tweenTarget.transform.localPosition.x == -125f)
		    {
		        buttonBarPts[i].Play(true);
		    }
		}
	}
	
	//动画（左侧工具栏弹出来）
	public void activeButtonBar()
	{
		// Same filter as hideButtonBar, but with rest positions -38 and 0.
		for (int i = 0; i < buttonBarPts.Length; i++)
		{
		    if (buttonBarPts[i].tweenTarget.transform.localPosition.x == -38)
		    {
		        buttonBarPts[i].Play(true);
		    }
		    else if (buttonBarPts[i].tweenTarget.transform.localPosition.x == 0)
		    {
		        buttonBarPts[i].Play(true);
		    }
		}
	}
	
	//加入游戏 初始化区域信息
	void initAreaInfo(Area area, userInfo user, userGameInfo userGame)
	{
	    // Makes the seat visible and fills its labels from the user data.
	    area.area.SetActive(true);
		area.coinCount.text = user.CoinCount.ToString();
		area.diamondCount.text = user.DiamondCount.ToString();
		area.nickName.text = user.NickName;
	    // Levels are stored from 0, so a stored level of 0 shows as "LV.1".
	    area.level.text = "LV." + (user.Level + 1);
		area.gunValue.text = userGame.GunValue.ToString();
		area.experienceInfo.text = user.CurrentExperience + "/" + user.NextTargetExperience;
		// The bar is left unchanged when the target is 0. Otherwise, 30/120 gives 0.25.
		if (user.NextTargetExperience != 0)
		{
			area.bar.value = (float)user.CurrentExperience / (float)user.NextTargetExperience;
		}
		// Sets the seat's battery model and hides the seat's waiting-for-player image.
		bulletManager.Instance.setBattery(userGame.DeskIndex, userGame.WeaponType);
	    waitJoins[userGame.DeskIndex].SetActive(false);
	}
	
	/// <summary>
	/// Returns the transform that a seat's muzzle should hang under. A special battery hides the
	/// normal area and its gun value, shows the special base and sets both side sprites from
	/// _specialBgName. A normal battery reverses this.
	/// </summary>
	public Transform GetMuzzlesParent(int deskIndex, int batteryIndex) 
	{
		Transform parent = null;
		Area area = areas[deskIndex];
		if(Util.IsSpecialBattery(batteryIndex))
		{
			area.area.SetActive(false);
			area.specialBattery.SetActive(true);
			area.gunValue.gameObject.SetActive(false);
			parent = area.specialBattery.transform;
			Transform left = area.specialBattery.transform.FindChild("batteryLeft");
			if(left)
			{
				AtlasMaster.Instance.AssignSprite(left.GetComponent<UISprite>(), _specialBgName[batteryIndex]);
			}
			Transform right = area.specialBattery.transform.FindChild("batteryRight");
			if(right)
			{
				AtlasMaster.Instance.AssignSprite(right.GetComponent<UISprite>(), _specialBgName[batteryIndex]);
			}
			
		}
		else
		{
			area.area.SetActive(true);
			area.specialBattery.SetActive(false);
			parent = area.area.transform;
			area.gunValue.gameObject.SetActive(true);
		}
		return parent;
	}
	
	//购买过的武器列表（显示）
	public void ShowOweSuperWeaponTween()
	{
		// Starts the special battery glow and disables every cached HUD collider, so those buttons
		// ignore clicks until HideOweSuperWeaponTween runs.
		for (int i = 0; i < _superWeaponTA.Count; i++)
		{
			if (_superWeaponTA[i] != null)
			{
				_superWeaponTA[i].enabled = true;
				_superWeaponTA[i].PlayForward();
			}
		}
		
		for (int i = 0; i < _allGameSceneButton.Count; i++)
		{
			if (_allGameSceneButton[i] != null)
			{
				_allGameSceneButton[i].enabled = false;
			}
		}
	}
	
	//购买过的武器列表（移除）
	void HideOweSuperWeaponTween()
	{
		// Disables the glow tweens without resetting them, then re-enables the colliders.
		// DischangeSpecialBattery calls this.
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
	
	//切换游戏界面的房间有人离开游戏
	public void handleSomeoneQuit(byte deskIndex, int userid)
	{
		// A userid of -1 clears the seat unconditionally. Any other id must match the one stored
		// for the seat, or the call does nothing.
		if(userid != -1 && _userIds[deskIndex] != userid)
			return;
		
		this.areas[deskIndex].area.SetActive(false);
		this.areas[deskIndex].specialBattery.SetActive(false);
		mHasPlayer[deskIndex] = false;
		bulletManager.Instance.handleSomeoneQuit(deskIndex);
		waitJoins[deskIndex].SetActive(true);
	}
	
	/// <summary>
	/// Stores the id before filling the seat, so a later quit for this user matches.
	/// </summary>
	public void handleSomeoneEnterDesk(userInfo user, userGameInfo userGame, int userid)
	{
		_userIds[userGame.DeskIndex] = userid;
		setGameInfo(user, userGame);
		initAreaInfo(areas[(int)userGame.DeskIndex], user, userGame);
	}
	
	//修改相应区域（需要通过协议修改相应基本参数，如钻石，金币，经验值，等级等）
	public void updateUserInfo(byte deskIndex, gameConfig.userInfoChangeType type, object ob)
	{
	    // ob must hold the exact boxed type each case casts to: long for coins, int for diamonds
	    // and gun value, an object[] of two ints for experience, and byte for level. Otherwise the
	    // unboxing throws.
	    switch (type)
	    {
	        case gameConfig.userInfoChangeType.CoinChanged:
	            // For the local seat ob is a delta: 100 shown with ob -30 gives 70. For other
	            // seats ob is the new total.
	            if (deskIndex == ownDeskIndex)
	            {
					currentDisplayCoinCount += ((long)ob);
					mArea.coinCount.text = currentDisplayCoinCount.ToString();
					
					if(currentDisplayCoinCount < 5)
					{
						coinShort.SetActive(true);
					}
					else
					{
						if(coinShort.activeSelf)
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
				areas[deskIndex].diamondCount.text = ((int)ob).ToString();
	            break;
	        case gameConfig.userInfoChangeType.ExperinenceChanged:
				// ob[0] is the current experience and ob[1] is the target. The label shows
				// "current/target", and the bar shows their ratio.
				areas[deskIndex].experienceInfo.text = (int)((object[])ob)[0] + "/" + (int)((object[])ob)[1];
				areas[deskIndex].bar.value = (float)((int)((object[])ob)[0]) / ((int)((object[])ob)[1]);
	            break;
	        case gameConfig.userInfoChangeType.LevelChanged:
				areas[deskIndex].level.text = "LV." + ((byte)ob + 1);
	            if (deskIndex == ownDeskIndex)
	            {
	                showLevelUpTipDialog((byte)ob);
	            }
	            break;
	        case gameConfig.userInfoChangeType.GunValueChanged:
				areas[deskIndex].gunValue.text = ((int)ob).ToString();
	            break;
	        default:
	            break;
	    }
	    
	}
	
	//消息结束刷新所有消息
	public void bubbleEnd()
	{
		// The seat index is parsed from the tweening object's name after its first 11 characters,
		// so that name must end in a digit after an 11-character prefix.
		int i = Convert.ToInt32(UITweener.current.gameObject.name.Substring(11));
		TweenPosition tp = areas[i].bubbleLabel.GetComponent<TweenPosition>();
		tp.tweenFactor = 0;
		// When the label has reached finalY, the hide is scheduled one second later, and any
		// pending hide for that seat is restarted.
		if (areas[i].bubbleLabel.transform.localPosition.y >= areas[i].finalY)
		{
			if (areas[i].bubbleScrollEnd != null)
				StopCoroutine(areas[i].bubbleScrollEnd);
			areas[i].bubbleScrollEnd = StartCoroutine(waitBubbleScrollEnd(i, 1.0f));
		}
		else
		{
			tp.from = tp.transform.localPosition;
			// Otherwise the label scrolls up another 25 units from where it is. Example: a
			// previous to.y of 45 becomes 70.
			tp.to = new Vector3(0, tp.to.y + 25f, 0);
			tp.PlayForward();
		}
	}
	
	/// <summary>
	/// Resets the seat's bubble so the next message starts hidden, empty and at y 45.
	/// </summary>
	IEnumerator waitBubbleScrollEnd(int index, float time)
	{
		yield return new WaitForSeconds(time);
		areas[index].bubbleBg.SetActive(false);
		areas[index].bubbleLabel.text = string.Empty;
		areas[index].isBubbleOver = true;
		areas[index].bubbleLabel.transform.localPosition = new Vector3(0, 45, 0);
	}


	#region 跑马灯 notice

	//添加跑马灯
	public void addNotice(string noticeMessage)
	{
		// In English mode the incoming text is replaced by the notice that Global picks.
		if(Global.Instance.isENGLISH){
			// 根据配置程序从多种语言中获取一个显示。
			noticeMessage = Global.Instance.getNotice();
		}

		// When nothing is scrolling, the text shows at once. Otherwise it waits in noticeList, and
		// noticeEnd takes items in arrival order.
		if (allNoticeHasEnd)
		{
			updateNotice(noticeMessage);
			noticeBg.SetActive(true);
			allNoticeHasEnd = false;
		}
		else
		{
			noticeList.Add(noticeMessage);
		}
	}

	//渲染
	private void updateNotice(string noticeMessage)
	{
		// Estimates the width in half-em units: characters above 127 count 2 and ASCII counts 1.
		// "Hi" plus two CJK characters gives 6 units.
		int ceng = 0;
		for (int i = 0; i < noticeMessage.Length; i++)
		{
			if (noticeMessage[i] > 127)
			{
				ceng += 2;
			}
			else
			{
				ceng += 1;
			}
		}
		// At fontSize 20, 6 units give a width of 60.
		noticeLabel.width = ceng * noticeLabel.fontSize / 2;
		noticeLabel.text = noticeMessage;
		// Scrolls until the label's right edge is 300 units past the left. noticeEnd resets the
		// start to x 300.
		noticeLabel.GetComponent<TweenPosition>().to = new Vector3(-noticeLabel.width-300, 0, 0);
		// The duration grows with the width: a width of 60 gives 560 / 150, about 3.7 seconds.
		noticeLabel.GetComponent<TweenPosition>().duration = (noticeLabel.width+500) / 150.0f;
		noticeLabel.GetComponent<TweenPosition>().PlayForward();
	}
	
	//结束重置
	public void noticeEnd()
	{
		// Rewinds the tween and puts the label back at its start position before the next message.
		noticeLabel.GetComponent<TweenPosition>().ResetToBeginning();
		noticeLabel.transform.localPosition = new Vector3(300, 0, 0);
		// When the queue is empty, the marquee is marked idle and hidden, so the next addNotice
		// shows immediately.
		if (noticeList.Count == 0)
		{
			allNoticeHasEnd = true;
			noticeBg.SetActive(false);
		}
		else
		{
			updateNotice(noticeList[0]);
			noticeList.RemoveAt(0);
		}
	}

	#endregion
	
	//炮台加倍点击事件...............................................
	public void addGun(GameObject go)
	{
	    // The highest allowed ladder index is the weapon's level plus its level offset plus 1.
	    WeaponInfoStruct weaponInfo = HawkResource.Instance.GetWeaponInfo(mGameInfo.CurrentBatteryType);
		int number = mGameInfo.WeaponInfo[mGameInfo.CurrentBatteryType].Level + weaponInfo.LevelOffset + 1;
		
		// The gun value ladder has 12 steps. A GunValue not in it gives IndexOf -1, so the next
		// step is index 0 (value 5).
		int[] gunArray = new int[] {5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999};
		int index = Array.IndexOf(gunArray, mGameInfo.UserGameInfo.GunValue);
		int toIndex = index + 1;
		// Example: level 2 with offset 1 caps the index at 4 (value 300). Pressing at 300 tries
		// index 5, opens the warehouse and the level-up dialog, and stays at 300. At the last step
		// (index 11) no dialog appears.
		if (toIndex > number)
		{
			if(index != 11)
			{
				//显示武器档次动画
				clickWareHouse();
				LevelUpDialog.Instance.showLevelUp();
			}
			//变到最大值
			toIndex = number;
		}
		// Updates gameInfo, the bullet manager and the label together, so all three agree.
		mGameInfo.UserGameInfo.GunValue = gunArray[toIndex];
		bulletManager.Instance.CurrentGunValue = gunArray[toIndex];
		mArea.gunValue.text = gunArray[toIndex].ToString();
		
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.ChangeGunValue, 1.0f);
	}
	
	//递减炮台
	public void subGun(GameObject go)
	{
	    // Unlike addGun, the cap is not used when decreasing.
	    WeaponInfoStruct weaponInfo = HawkResource.Instance.GetWeaponInfo(mGameInfo.CurrentBatteryType);
		int number = mGameInfo.WeaponInfo[mGameInfo.CurrentBatteryType].Level + weaponInfo.LevelOffset + 1;
		
		
		int[] gunArray = new int[] {5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999};
		int index = Array.IndexOf(gunArray, mGameInfo.UserGameInfo.GunValue);
		// Floors at the first step. A value not in the ladder gives -2, which is also floored to
		// 0.
		int toIndex = index - 1;
		if (toIndex < 0)
		{
			toIndex = 0;
		}
		mGameInfo.UserGameInfo.GunValue = gunArray[toIndex];
		bulletManager.Instance.CurrentGunValue = gunArray[toIndex];
		mArea.gunValue.text = gunArray[toIndex].ToString();
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.ChangeGunValue, 1.0f);
	}
	
	/// <summary>
	/// Parameterless overload for callers without a GameObject. It forwards to the click handler
	/// below, which the recharge button also uses.
	/// </summary>
	public void clickShop()
	{
		clickShop(null);
	}
	
	/// <summary>
	/// Closes the side bar and opens the shop on the coin tab.
	/// </summary>
	private void clickShop(GameObject obj = null)
	{
		hideButtonBar();
		Panel_Shop.Instance.Show(emShopTab.em_Shop_Coin);
		
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}
	
	/// <summary>
	/// Also the fallback in clickProp when coins are short. It closes the warehouse and opens the
	/// diamond tab.
	/// </summary>
	public void clickAddDiamond()
	{
		hideButtonBar();
		WareHouseDialogUI.Instance.SetVisible(false);
		Panel_Shop.Instance.Show(emShopTab.em_Shop_Diamond);
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}
	
	//点击出现背包
	public void clickWareHouse()
	{
		// addGun also calls this when the player asks for a gun value above the cap.
		hideButtonBar();
		WareHouseDialogUI.Instance.Show();
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}
	
	public void clickCloseWareHouse()
	{
		WareHouseDialogUI.Instance.SetVisible(false);
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}
	
	//在线奖励
	public void clickAward()
	{
		// Disabled before the request is sent. Update re-evaluates isEnabled every frame while the
		// award is unfinished.
		awardButton.isEnabled = false;
		NetMgr.GetSingletonPtr().SendGetOnlineAward();
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}
	
	//显示聊天界面
	public void clickChat()
	{
		hideButtonBar();
		ChatDialog.Instance.Show();
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
		// Pops the chat dialog in from one tenth scale over 0.3 seconds.
		iTween.ScaleFrom(ChatDialog.Instance.gameObject, iTween.Hash("scale", Vector3.one/10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}
	
	public void clickCloseChat()
	{
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}
	
	//返回
	public void clickBack()
	{
		// Any exception from the scene switch is logged instead of escaping the click handler.
		try
		{
		//进入过渡场景
		SceneMgr.Instance.EnterToMiddleSceneAsync(mGameInfo.UserGameInfo.TableId);
		}
		catch(System.Exception e)
		{
			NGUIDebug.Log(e);
		}
	}
	
	//点击超级武器图片
	public void ClickSuperWeapon(GameObject go)
	{
		SuperWeaponUI.Instance.ShowDlg();
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}

	//显示升级等级奖励
	private void showLevelUpTipDialog(int level)
	{
		//由于有血蓝条增加的过度效果，这里要特别处理以免测试人员迷惑
		if(levelUpTipDialog.activeSelf)
		{
			// Stops a scale-in that is still running, so a second level-up in quick succession
			// does not stack tweens.
			iTween.Stop(levelUpTipDialog);
		}
		
		// level is stored from 0, so the popup shows and looks up level + 1.
		levelUpLevel.text = (level + 1) + "";
		int propType = Util.FindTypeFormLevel(level + 1 );
		// Reward type 4 shows the diamond icon, type 5 the coin icon, and any other type the
		// "propIcon" sprite with the type number appended.
		if (propType == 4 )
		{
			AtlasMaster.Instance.AssignSprite(levelUpIcon, "diamond");
			levelUpIcon.MakePixelPerfect();
			levelUpAwardDescribe.text = Util.LoadStringCsvFromDict(1553) + "+" + Util.GetReAwardNumberFromLevel(level+1);
		}
		else if (propType == 5 )
		{
			AtlasMaster.Instance.AssignSprite(levelUpIcon, "coin");
			levelUpIcon.MakePixelPerfect();
			levelUpAwardDescribe.text = Util.LoadStringCsvFromDict(1554) + "+" + Util.GetReAwardNumberFromLevel(level+1);
		}
		else
		{
			AtlasMaster.Instance.AssignSprite(levelUpIcon, "propIcon" + propType);
			levelUpIcon.MakePixelPerfect();
			levelUpAwardDescribe.text = "+" + Util.GetReAwardNumberFromLevel(level + 1) + Util.LoadStringCsvFromDict(1551);
		}
		levelUpTipDialog.SetActive(true);
		iTween.ScaleFrom(levelUpTip, iTween.Hash("scale", Vector3.one/10, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}
	
	//领取升级奖励
	public void clickGetLevelUpAward()
	{
		levelUpTipDialog.SetActive(false);
	}

	//添加特殊炮操作=================
	
	public void ChangeSpecialBattery(int batteryType)
	{
		// Turns off every prop effect: the lock toggle is reset and stops searching, and each
		// progress bar is hidden with its bit cleared in CurrentProp.
		for (int i = 0; i < prop.useProgress.Length; i++)
		{
			if (i == (int)MileZa.Protocol.PropType.PROP_LOCK) {
				
		        AtlasMaster.Instance.AssignSprite(prop.attributeSps[i], _suodingStrs[0]);
				hasSendPayProp[i] = false;//不发道具
				tryFindLockFish = false;
				
			}
			
			prop.useProgress[i].gameObject.SetActive(false);
			mGameInfo.CurrentProp &= ~(1 << i);

		}
		
		// Makes the running countdowns end on their next frame. The special type is then stored
		// and the battery switched.
		_isUsePropTimeStop=true;
		mGameInfo.CurrentSpecialBatteryType = batteryType;
		changeBattery((byte)batteryType);
	}
	
	public void DischangeSpecialBattery()
	{
		// Cleared before the check, so it resets even when no special battery is active.
		_isUsePropTimeStop=false;
		// -1 means no special battery. In that case the HUD buttons and battery are left
		// unchanged.
		if(mGameInfo.CurrentSpecialBatteryType == -1)
			return;

		mGameInfo.CurrentSpecialBatteryType = -1;
		// Re-enables the HUD buttons, then switches back to the stored normal battery.
		HideOweSuperWeaponTween();
		changeBattery(mGameInfo.CurrentBatteryType);	
		
	}

	//回调后更新数据使用
	public void changeBattery(byte batteryType)
	{
		// Only normal batteries reset the gun value range. A special battery keeps the current
		// values.
		if(!Util.IsSpecialBattery(batteryType))
		{
			int levelOffset = Util.GetWeaponInfoById(batteryType).LevelOffset;
			// The maximum comes from the weapon focus entry at level plus offset. The current
			// value resets to the weapon's minimum.
			mGameInfo.UserGameInfo.MaxGunValue = (HawkResource.Instance.LoadWeaponFocus(levelOffset + mGameInfo.WeaponInfo[batteryType].Level).value);
			mGameInfo.UserGameInfo.MinGunValue = gameConfig.GameData.WeaponMinGunValue[batteryType];
			mGameInfo.UserGameInfo.GunValue = mGameInfo.UserGameInfo.MinGunValue;
			bulletManager.Instance.CurrentGunValue = mGameInfo.UserGameInfo.GunValue;
			mArea.gunValue.text = mGameInfo.UserGameInfo.GunValue.ToString();
		}
		
		bulletManager.Instance.setBattery(mGameInfo.UserGameInfo.DeskIndex, batteryType);
		// The battery is set locally first, then the server is told about the switch.
		NetMgr.GetSingletonPtr().SendSwitchWeapon(mGameInfo.UserGameInfo.TableId, mGameInfo.UserGameInfo.DeskIndex, batteryType);
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}

	#region 道具操作

	//点击道具
	public void clickProp(GameObject go)
	{
		// Parses the prop index after the nine-character "attribute" prefix: "attribute3" gives 3.
		byte index = Convert.ToByte(go.name.Substring(9));
		//锁定不发网络
		if (index == (byte)MileZa.Protocol.PropType.PROP_LOCK) {
			
				// The lock prop is a local toggle with no request: on sets the bit, the active
				// sprite and the search flag, and off reverses all three.
				if(!hasSendPayProp[index])
				{
					mGameInfo.CurrentProp |= (1 << index);
		
					AtlasMaster.Instance.AssignSprite(prop.attributeSps[index], _suodingStrs[1]);
					hasSendPayProp[index] = true;
					tryFindLockFish = true;
					
				} else {
					
					AtlasMaster.Instance.AssignSprite(prop.attributeSps[index], _suodingStrs[0]);
					hasSendPayProp[index] = false;
					prop.useProgress[index].gameObject.SetActive(false);
					mGameInfo.CurrentProp &= ~(1 << index);
					tryFindLockFish = false;
				}
			} else {
			
				// Other props act only when no purchase is pending and the effect is not already
				// running.
				if (!hasSendPayProp[index] && ((mGameInfo.CurrentProp & (1 << index)) == 0))
                {
                    //首先判断道具的拥有情况
                    if (mGameInfo.UserSelf.PropAmount[index] > 0)
                    {
                        //已经拥有道具
                        prop.useProgress[index].gameObject.SetActive(true);
                        // An owned prop starts at once: the bit is set, the server is told, and
                        // the countdown runs.
                        mGameInfo.CurrentProp |= (1 << index);

                        NetMgr.GetSingletonPtr().SendUseDaoju(mGameInfo.UserGameInfo.TableId, ownDeskIndex, index);
                        StartCoroutine(waitPropUseOver(index));
                        if (index == (byte)MileZa.Protocol.PropType.PROP_AUTO)
                        {
                            bulletManager.Instance.useAutoFireProp();
                        }
                    }
                    else
                    {
                        //没有道具
                        int needCoin = 0;
                        // Props that are not owned cost 5 coins each.
                        switch (index)
                        {

                            case (byte)MileZa.Protocol.PropType.PROP_AUTO:
                                needCoin = 5;
                                break;
						
                            case (byte)MileZa.Protocol.PropType.PROP_SPEED:
                                needCoin = 5;
                                break;
						
                            case (byte)MileZa.Protocol.PropType.PROP_LOCK:
                                needCoin = 0;
                                break;
						
                            case (byte)MileZa.Protocol.PropType.PROP_EXP:
                                needCoin = 5;
                                break;
						
                        }

                        // Compared against the real coin count, not the animated one.
                        if (mGameInfo.UserSelf.CoinCount >= needCoin)
                        {
                            // Marks the purchase as pending, which blocks repeat requests. useProp
                            // clears the flag and starts the effect.
                            NetMgr.GetSingletonPtr().SendPayDaoju(mGameInfo.UserGameInfo.TableId, ownDeskIndex, index);
                            hasSendPayProp[index] = true;
                        }
                        else
                        {
                            clickAddDiamond();
                        }

                    }
                }
				
			}
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}
	
	//自动发炮
	public void triggeAutoFire()
	{
		// Here the auto-fire flag means "on" rather than "pending". Both branches call
		// useAutoFireProp, one when turning on and one when turning off.
		if (!hasSendPayProp[(int)MileZa.Protocol.PropType.PROP_AUTO])
		{
		    mGameInfo.CurrentProp |= 1 << (int)MileZa.Protocol.PropType.PROP_AUTO;
			hasSendPayProp[(int)MileZa.Protocol.PropType.PROP_AUTO] = true;
			AtlasMaster.Instance.AssignSprite(prop.attributeSps[(int)MileZa.Protocol.PropType.PROP_AUTO], _suodingStrs[1]);
			bulletManager.Instance.useAutoFireProp();
		}
		else
		{
		    AtlasMaster.Instance.AssignSprite(prop.attributeSps[(int)MileZa.Protocol.PropType.PROP_AUTO], _suodingStrs[0]);
			hasSendPayProp[(int)MileZa.Protocol.PropType.PROP_AUTO] = false;
			mGameInfo.CurrentProp &= ~(1 << (int)MileZa.Protocol.PropType.PROP_AUTO);
			bulletManager.Instance.useAutoFireProp();
		}
	}
	
	//切换自动发炮
	public void toggelAutoFire(bool flag)
	{
		// Unlike triggeAutoFire, this forces the requested state and does nothing if auto-fire is
		// already in it.
		if(flag)
		{
			if (!hasSendPayProp[(int)MileZa.Protocol.PropType.PROP_AUTO])
			{
			    mGameInfo.CurrentProp |= 1 << (int)MileZa.Protocol.PropType.PROP_AUTO;
				hasSendPayProp[(int)MileZa.Protocol.PropType.PROP_AUTO] = true;
				AtlasMaster.Instance.AssignSprite(prop.attributeSps[(int)MileZa.Protocol.PropType.PROP_AUTO], _suodingStrs[1]);
				bulletManager.Instance.useAutoFireProp();
			}
		}
		else
		{
			if(hasSendPayProp[(int)MileZa.Protocol.PropType.PROP_AUTO])
			{
			    AtlasMaster.Instance.AssignSprite(prop.attributeSps[(int)MileZa.Protocol.PropType.PROP_AUTO], _suodingStrs[0]);
				hasSendPayProp[(int)MileZa.Protocol.PropType.PROP_AUTO] = false;
				mGameInfo.CurrentProp &= ~(1 << (int)MileZa.Protocol.PropType.PROP_AUTO);
				bulletManager.Instance.useAutoFireProp();
			}
		}
	}
	
	/// <summary>
	/// Set by the lock toggle and toggleFindLockFish. Update clears it once bulletManager finds a
	/// target.
	/// </summary>
	private bool tryFindLockFish = false;

	private int avoidLockFishId = -2;


	//寻找便捷鱼
	public void toggleFindLockFish(int id)
	{
		// The search is retried in Update, passing id as the fish to skip.
		tryFindLockFish = true;
		avoidLockFishId = id;
	}
	
	//使用道具
	public void useProp(byte propType)
	{
		//消息返回不再记录
		hasSendPayProp[propType] = false;
	    // propType must be 0 to 3. Clearing the pending flag lets clickProp buy this prop again
	    // later.
	    prop.useProgress[propType].gameObject.SetActive(true);
	    mGameInfo.CurrentProp |= (1 << propType);
	    StartCoroutine(waitPropUseOver(propType));
	    if (propType == (byte)MileZa.Protocol.PropType.PROP_AUTO)
	    {
	        bulletManager.Instance.useAutoFireProp();
	    }
	}
	
	//道具消耗倒计时
	IEnumerator waitPropUseOver(byte index)
	{
		// Effect durations come from the weapon focus entry at the current battery's level plus
		// offset.
		WeaponInfoStruct weaponInfo = Util.GetWeaponInfoById(mGameInfo.CurrentBatteryType);
		WeaponFocusStruct weaponLevelInfo = HawkResource.Instance.LoadWeaponFocus(mGameInfo.WeaponInfo[mGameInfo.CurrentBatteryType].Level + weaponInfo.LevelOffset);
	    // The lock prop keeps a time of 0, so the loop is skipped and its bit is cleared at once.
	    float time = 0;
	    switch (index)
	    {
	        case (byte)MileZa.Protocol.PropType.PROP_SPEED:
	            time = weaponLevelInfo.accelerate;
	            break;
	        case (byte)MileZa.Protocol.PropType.PROP_AUTO:
	            time = weaponLevelInfo.auto;
	            break;
	        case (byte)MileZa.Protocol.PropType.PROP_LOCK:
	            break;
	        case (byte)MileZa.Protocol.PropType.PROP_EXP:
	            time = weaponLevelInfo.exp;
	            break;
	    }
	    
	    float tempTime = time;
	    // Example: with a time of 10, the fill starts at 1 and is about 0.5 after 5 seconds. The
	    // fill is written before each yield, so the bar starts full.
	    while (tempTime > 0)
	    {
	        prop.useProgress[index].fillAmount = tempTime / time;
	        yield return null;
			// The stop flag makes tempTime negative after the subtraction, which ends the loop.
			if(_isUsePropTimeStop){
				tempTime = 0;
			}
	        tempTime -= Time.deltaTime;
	    }
	    
	    // Hides the bar and clears this prop's bit, however the countdown ended.
	    prop.useProgress[index].gameObject.SetActive(false);
	    mGameInfo.CurrentProp &= ~(1 << index);
	}
	
	//更新道具数量
	public void updatePropAmount(byte propType)
	{
		// At 0 the count label is hidden and the cost marker shown instead.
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
	
	//初始化道具
	void initProp()
	{
		// The lock prop is skipped because it has no count.
		for (int i = 0; i < 4; i++)
		{
			if (i == (int)MileZa.Protocol.PropType.PROP_LOCK)
			{
				continue;
			}
			updatePropAmount((byte)i);
		}
	}
	
	#endregion

	//金币转盘操作
	public void PlayTurnTableTween()
	{
		// Ignored while the bottom glow is enabled, so a repeat within the one-second window does
		// nothing.
		if (turnTableButtomTweenAlpha.enabled)
		{
			return;
		}
		turnTableButtomTweenAlpha.gameObject.SetActive(true);
		turnTableButtomTweenAlpha.enabled = true;
		turnTableButtomTweenAlpha.ResetToBeginning();
		turnTableButtomTweenAlpha.PlayForward();
		
		turnTableTopTweenAlpha.gameObject.SetActive(true);
		turnTableTopTweenAlpha.enabled = true;
		turnTableTopTweenAlpha.ResetToBeginning();
		turnTableTopTweenAlpha.PlayForward();
		
		turnTableTopTweenRotation.enabled = true;
		turnTableTopTweenRotation.ResetToBeginning();
		turnTableTopTweenRotation.PlayForward();
		
		turnTableTopTweenScale.enabled = true;
		turnTableTopTweenScale.ResetToBeginning();
		turnTableTopTweenScale.PlayForward();
		
		// Turns the glows off again after one second.
		StartCoroutine(EndTurnTableTweenEnumerator());
	}
	
	IEnumerator EndTurnTableTweenEnumerator()
	{
		yield return new WaitForSeconds(1);
		turnTableButtomTweenAlpha.gameObject.SetActive(false);
		turnTableButtomTweenAlpha.enabled = false;
		turnTableTopTweenAlpha.gameObject.SetActive(false);
		turnTableTopTweenAlpha.enabled = false;
		turnTableTopTweenRotation.enabled = false;
		turnTableTopTweenScale.enabled = false;
	}

	//点击金币转盘
	private void OnTurnTableClick(GameObject obj)
	{
		// Opens the turntable dialog.
		TurntableUI.Instance.Show();
		//音效
		soundManager.Instance.playNormalSound(soundEffectType.NormalButton, 1.0f);
	}
	
	/// <summary>
	/// 获取相应UI图标的坐标
	/// </summary>
	/// <returns>The UI icon position.</returns>
	/// <param name="icon">Icon.</param>
	/// <param name="type">Type.</param>
	public Vector3 GetUIIconPos(Global.emUIIcon icon, int type = -1)
	{
		// type is the seat index for player icons and the prop index for prop icons, so it must be
		// valid for those cases. Icons not handled here return the zero vector.
		GameObject obj = null;
		switch (icon) {
		case Global.emUIIcon.turnTable:
			obj = turnTableObj;
			break;
		case Global.emUIIcon.player:
			obj = areas[type].area.gameObject;
			break;
		case Global.emUIIcon.prop:
			obj = prop.attributeSps[type].gameObject;
			break;
		case Global.emUIIcon.bomb:
			obj = _bombButton;
			break;
		}

		if (obj == null)
		{
			return Vector3.zero;
		}
		return Global.GetUIToWorldPos(obj);
	}
	
	//道具结构体（包括道具信息，道具操作）
	private class Prop
	{
		/// <summary>
		/// Parallel arrays indexed by prop type. currentDisplayPropAmount holds the last count
		/// written by updatePropAmount.
		/// </summary>
		public UISprite[] attributeSps = new UISprite[4];
		public UISprite[] useProgress = new UISprite[4];
		public int[] currentDisplayPropAmount = new int[4];
		public UILabel[] attributeAmount = new UILabel[4];
		public GameObject[] attributeCost = new GameObject[4];
		
	}

	/// <summary>
	/// Created by its field initializer, so getObjects can fill it during Awake.
	/// </summary>
	private Prop prop = new Prop();
	
    #region 一键炸鱼道具使用
    /// <summary>
    /// Bomb item ids. A button's index in this array is the number in its name.
    /// </summary>
    private int[] _bombPropArr = new int[] { 41, 42, 43, 44, 45}; 
    private GameObject _bombButton;
    private GameObject _bombMenu;
    /// <summary>
    /// Filled in getObjects and read by refreshBomeProp.
    /// </summary>
    private Dictionary<int, UILabel> _lbBombNum = new Dictionary<int, UILabel>();

    /// <summary>
    /// Counts are refreshed only while the menu is open. The button sprite shows whether the menu
    /// is open.
    /// </summary>
    private void refreshBomeProp(){
        if (_bombMenu.activeSelf)
        {
            foreach (var item in _lbBombNum)
            {
                item.Value.text = Singleton<ItemDataMgr>.Instance.GetItemCount(item.Key).ToString();
            }
            AtlasMaster.Instance.AssignSprite(_bombButton.GetComponent<UISprite>(), "yulei_2");
        }
        else
        {
            AtlasMaster.Instance.AssignSprite(_bombButton.GetComponent<UISprite>(), "yulei_1");
        }
    }

    /// <summary>
    /// Toggles the menu and refreshes its counts and button sprite.
    /// </summary>
    private void onBombButtonClick(GameObject obj){
        _bombMenu.SetActive(!_bombMenu.activeSelf);
        refreshBomeProp();
    }

    private void onBombPropClick(GameObject obj){
		// "Bomb2" gives index 2, which is item 43.
		int useType = int.Parse(obj.name.Replace("Bomb", string.Empty));
		//没有道具不显示
		if(Singleton<ItemDataMgr>.Instance.GetItemCount(_bombPropArr[useType])<1)
			return;
		// Ignored while the bomb reward UI is getting ready to show.
		if(BombRewardUI.Instance.IsReadyShow){
			return;
		}
        _bombMenu.SetActive(false);
        refreshBomeProp();
        // Closes the menu, then fires the bomb by item id.
        bulletManager.Instance.createBulletBomb(_bombPropArr[useType]);
    }
	#endregion	
}
