/*
 * Runs the middle UI scene. Awake sizes the NGUI root to the screen's aspect ratio. Start
 * registers the scene with the shared gameInfo and sets the state to OnMiddleUI, then hides the
 * turntable and super-weapon buttons and shows any login award already received. It queries the
 * pearl count only once per run, requests mail on every Start, and shows the personal-info panel.
 * OnDestroy clears the reference held by gameInfo.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using LitJson;
using MileZa.Net;

public class middleScene : MonoBehaviour
{
	UIGrid sceneryGrid;
	UIScrollView scrollView;
	Transform[] sceneryTrans;
	UIButton[] sceneryButtons = new UIButton[3];
	GameObject startButton;
	GameObject startButtonAni;
	GameObject particlePres;  // 粒子效果
	UISprite levelRestrict; // 场景星级解锁

	private gameInfo mGameInfo = gameInfo.getInstance();

	private List<IosPendingOrder> localList = new List<IosPendingOrder>();
	private List<sg.gf.mina.Entity.MinaIosPayInfo> infoList = new List<sg.gf.mina.Entity.MinaIosPayInfo>();

	#region 初始化
	/// <summary>
	/// Keeps a 1280x720 reference width. For a screen taller than 16:9, such as 1024x768 (0.75 &gt;
	/// 0.5625), manualHeight becomes round(1280/1024*768) = 960. A 1920x1080 or wider screen keeps
	/// 720.
	/// </summary>
	static private void AdaptiveUI()
	{
		int standed_width=1280;
		int standed_height=720;
		UIRoot root=	UnityEngine.Object.FindObjectOfType<UIRoot>();
		if(root!=null)
		{
			if(Convert.ToSingle(Screen.height)/Screen.width>Convert.ToSingle(standed_height)/standed_width)
			{
				root.manualHeight=Mathf.RoundToInt(Convert.ToSingle(standed_width)/Screen.width*Screen.height);
			}
			else{
				root.manualHeight=standed_height;
			}
		}
	}
	
	void Awake()
	{
		Screen.SetResolution(Screen.width, Screen.height, true);
		//adaptive UI screen size..
		AdaptiveUI();
	}
	void Start ()
	{
        SceneMgr.Instance.SetUIRoot(transform.parent.GetComponent<UIRoot>());

		mGameInfo.CurrentSceneIndex = 0;
        mGameInfo.MiddleScene = this;

		// 设置当前状态
		mGameInfo.CurrentState = gameConfig.GameState.OnMiddleUI;
		//加载对象
		getObjects();
		//数据同步
		initScene();
		//处理有奖励数据的显示。。
		checkLoginAward();
		//获取砖石数据
		if (!Singleton<ExchangeDataMgr>.Instance.PearlNumInit)
		{
			// The flag is set before the request, so later Starts of this scene do not query the
			// pearl count again.
			Singleton<ExchangeDataMgr>.Instance.PearlNumInit = true;
			Singleton<ExchangeDataMgr>.Instance.SendQueryPearlNum();
		}
		Singleton<MailDataMgr>.Instance.SendQueryMailData();
		PersonalInfoUI.Instance.Show();
	}

	//奖励数据是懒加载的。。
	void checkLoginAward()
	{
		if(mGameInfo.LoginAward != null)
		{
			this.handleLoginAward();
		}
	}
	
	void OnDestroy()
	{
        mGameInfo.MiddleScene = null;
	}
	
	void getObjects()
	{
		GameObject tObj;
		tObj = transform.FindChild("ButtonPanel/turnTableButton").gameObject;
		UIEventListener.Get(tObj).onClick = new UIEventListener.VoidDelegate(OnTurnTableClick);
		// The click handler is attached even though the button is hidden right away, so it
		// responds once something reactivates the button.
		tObj.SetActive (false);

		tObj = transform.FindChild("ButtonPanel/SuperWeaponButton").gameObject;
		tObj.SetActive (false);
	}
	
	public void initScene()
	{
		userInfo _userinfo = gameInfo.getInstance().UserSelf;
	}

	
	void handleLoginAward()
	{
		NewLoginAwardUI.Instance.Show();
	}

	public void handleGetAwardOk(byte dayIndex)
	{
		NewLoginAwardUI.Instance.GetAwardMsgCallbackHandle();
	}
	
	public void closeApplication()
	{
		// Quitting is ignored while the loading screen is up.
		if (LoadingUI.Instance.IsLoading)
			return;
		
		Application.Quit();
	}

	private void OnTurnTableClick(GameObject obj)
	{
        TurntableUI.Instance.Show();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton , 1.0f);
	}	

	/// <summary>
	/// 武器超级奖励事件处理
	/// </summary>
	private void onSuperWeaponClick(GameObject go)
	{
        SuperWeaponUI.Instance.ShowDlg();
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.NormalButton , 1.0f);
	}
	#endregion
}
