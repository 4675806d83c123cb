/*
 * Boots the game. Start initialises Global, registers the scene with gameInfo, and keeps the
 * network and sound manager objects alive across scene loads. It then shows the loading screen.
 * Unless NetStateHandle reports a network drop, it parses the tab-separated text assets and the
 * upgrade-award resource into static gameConfig tables. User settings are loaded in every case.
 * Escape quits the game only when nothing is loading.
 */
using System;
using System.Net.NetworkInformation;
using LitJson;
using UnityEngine;
using MileZa.Net;

public class loadScene : MonoBehaviour
{
	public TextAsset achieveMentTxt;
	public TextAsset weaponTxt;
	public TextAsset nickTxt;
	public TextAsset groupFishPathTxt;
	public TextAsset levelPromotePropTxt;
	public TextAsset propPromoteInLevelTxt;

	public int userId = -1;
	public string userNickName;
	public string userAccount;

	private  gameInfo mGameInfo = gameInfo.getInstance();
	#region 初始化

	void Start ()
	{
        Global.Instance.Init();
        SceneMgr.Instance.SetUIRoot(transform.parent.GetComponent<UIRoot>());

	    mGameInfo.LoadScene = this;

		mGameInfo.CurrentState = gameConfig.GameState.OnLoading;
        DontDestroyOnLoad(GameObject.Find("netManager"));
        DontDestroyOnLoad(GameObject.Find("soundManager"));
	    LoadingUI.Instance.ShowLoading(0, LoadingTypeE.em_Type_Common);

        // 检查是否有断网重连
        if (!Singleton<NetStateHandle>.Instance.HasNetDown)
        {
            loadWeaponData();

            loadAchievementData();
            loadGroupFishPathData();
			loadLevelPromotePropData();
			loadPropPromoteInLevel();
            // -1 equals SleepTimeout.NeverSleep, which keeps the device screen on.
            Screen.sleepTimeout = -1;
        }
	    localData.getInstance().loadUserSetting();
	}

	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !LoadingUI.Instance.IsLoading)
        {
            Application.Quit();
        }
	}

	void OnDestroy()
	{
		mGameInfo.LoadScene = null;
	}

	public void login()
	{
		NetMgr.GetSingletonPtr().SendLogin();
	}
	// 获取mac地址
	string getMacAddress()
	{
		NetworkInterface[] InterfaceArr = NetworkInterface.GetAllNetworkInterfaces();
		foreach( NetworkInterface n in InterfaceArr )
		{   
			if( n.NetworkInterfaceType == NetworkInterfaceType.Ethernet )  // 只获取以太网的Mac地址
			{
				return n.GetPhysicalAddress().ToString();
			}
		} 
		return null;
	}

	// 获取用户账号
	void getUserAccount()
	{
		// Calls Java methods on the current Android activity, so this only works on Android. The
		// device id is used when the first call returns null.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		userAccount = jo.Call<string>("getMacAddress");
		if (userAccount == null)
		{
			userAccount = jo.Call<string>("getDeviceId");
		}
	}

	// 加载成就数据
	void loadAchievementData()
	{
		string[] tEntries = achieveMentTxt.text.Split('\n');
		for (int i = 0; i < tEntries.Length; ++i)
		{
            string[] tFields = tEntries[i].Split('\t');
			if (i % 5 == 0) // 每处理完一个成就的数据后，重新构建一个
			{
				// The achievement object is created on its first line only; the four lines after
				// it write into the same object's cells.
				gameConfig.GameData.AchievementData[i / 5] = new gameConfig.Achievement();
				gameConfig.GameData.AchievementData[i / 5].name = tFields[0];
				gameConfig.GameData.AchievementData[i / 5].describe = tFields[1];
			}
			gameConfig.GameData.AchievementData[i / 5].cells[i % 5]
				= new gameConfig.AchievementCell(Convert.ToInt32(tFields[2]), Convert.ToInt32(tFields[3]));
		}
	}
	
	// 加载武器数据
	void loadWeaponData()
	{
		string[] tEntries = weaponTxt.text.Split('\n');
		
		for(int i = 0; i < tEntries.Length; ++i)
		{
			string[] tFields = tEntries[i].Split('\t');
			if (i % 61 == 0) // 新的武器
			{
				gameConfig.GameData.WeaponInfoData[i / 61] = new gameConfig.WeaponInfo();
				gameConfig.GameData.WeaponInfoData[i / 61].strengthInfo = new gameConfig.WeaponStrengthInfo[61];
			}
			float[] tScaleArr = new float[] {(float)Convert.ToDouble(tFields[0]), (float)Convert.ToDouble(tFields[1]), (float)Convert.ToDouble(tFields[2]), (float)Convert.ToDouble(tFields[3]), (float)Convert.ToDouble(tFields[4])};
			gameConfig.WeaponStrengthInfo tStrengthInfo = new gameConfig.WeaponStrengthInfo(tScaleArr, Convert.ToInt32(tFields[5]));
			gameConfig.GameData.WeaponInfoData[i / 61].strengthInfo[i % 61] = tStrengthInfo;
		}
	}

	void loadLevelPromotePropData()
	{
		// Copies type and ReAwardsNumber from each upgrade award, in enumeration order, into
		// consecutive rows. The loop stops once every row of levelPromoteProp is filled; with 10
		// rows it breaks after the 10th award.
		var _UpgradeAwardsResource = Singleton<HawkResource>.Instance.GetAllUpgradeAwardsCsv();
		int count = 0;
		foreach (var resource in _UpgradeAwardsResource)
		{
			gameConfig.PropData.levelPromoteProp[count, 0] = resource.Value.type;
			gameConfig.PropData.levelPromoteProp[count++, 1] = resource.Value.ReAwardsNumber;
			if (count > gameConfig.PropData.levelPromoteProp.GetLength(0) - 1)
			{
				break;
			}
		}
	}

	void loadPropPromoteInLevel()
	{
		string[] tEntries = propPromoteInLevelTxt.text.Split('\n');
		
		for(int i = 0; i < tEntries.Length; ++i)
		{
			string[] tFields = tEntries[i].Split('\t');
			// The columns are filled out of field order: column 0 from field 2, 1 from 4, 2 from 1
			// and 3 from 3. Field 0 is not read, and each line fills the row with the same index.
			gameConfig.PropData.propPromoteInLevel[i, 0] = (float)Convert.ToDouble(tFields[2]);
			gameConfig.PropData.propPromoteInLevel[i, 1] = (float)Convert.ToDouble(tFields[4]);
			gameConfig.PropData.propPromoteInLevel[i, 2] = (float)Convert.ToDouble(tFields[1]);
			gameConfig.PropData.propPromoteInLevel[i, 3] = (float)Convert.ToDouble(tFields[3]);
		}
	}

    /// <summary>
    /// 定义鱼群路径，跟具配置表进行解析
    /// </summary>
    void loadGroupFishPathData()
    {
        string[] groupPathLines = groupFishPathTxt.text.Split('\n');
        int lastIndex = 0;
		// 单列10
		{
	        int count = 8;
	        gameConfig.PathInfo[] pathArr = new gameConfig.PathInfo[count];
	        for (var i = lastIndex; i < (lastIndex + count); ++i)
	        {
	            string[] pathInfo = groupPathLines[i].Split('\t');
	            pathArr[i - lastIndex] = new gameConfig.PathInfo(Convert.ToInt32(pathInfo[0]), Convert.ToInt32(pathInfo[1]));
	        }
	        gameConfig.GroupPathConfig.table.Add((count + lastIndex - lastIndex), pathArr);
	        lastIndex += count;
		}

		// 单列2
		{
	        int count = 9;
	        gameConfig.PathInfo[] pathArr = new gameConfig.PathInfo[count];
	        for (var i = lastIndex; i < (lastIndex + count); ++i)
	        {
	            string[] pathInfo = groupPathLines[i].Split('\t');
	            pathArr[i - lastIndex] = new gameConfig.PathInfo(Convert.ToInt32(pathInfo[0]), Convert.ToInt32(pathInfo[1]));
	        }
	        gameConfig.GroupPathConfig.table.Add((count + lastIndex - lastIndex), pathArr);
	        lastIndex += count;
		}

		// 单列4
		{
	        int count = 10;
	        gameConfig.PathInfo[] pathArr = new gameConfig.PathInfo[count];
	        for (var i = lastIndex; i < (lastIndex + count); ++i)
	        {
	            string[] pathInfo = groupPathLines[i].Split('\t');
	            pathArr[i - lastIndex] = new gameConfig.PathInfo(Convert.ToInt32(pathInfo[0]), Convert.ToInt32(pathInfo[1]));
	        }
	        gameConfig.GroupPathConfig.table.Add((count + lastIndex - lastIndex), pathArr);
	        lastIndex += count;
		}

		// 三列
		{
	        int count = 3;
	        gameConfig.PathInfo[] pathArr = new gameConfig.PathInfo[count];
	        for (var i = lastIndex; i < (lastIndex + count); ++i)
	        {
	            string[] pathInfo = groupPathLines[i].Split('\t');
	            pathArr[i - lastIndex] = new gameConfig.PathInfo(Convert.ToInt32(pathInfo[0]), Convert.ToInt32(pathInfo[1]));
	        }
	        gameConfig.GroupPathConfig.table.Add((count + lastIndex - lastIndex), pathArr);
	        lastIndex += count;
		}

		// 四列
		{
	        int count = 4;
	        gameConfig.PathInfo[] pathArr = new gameConfig.PathInfo[count];
	        for (var i = lastIndex; i < (lastIndex + count); ++i)
	        {
	            string[] pathInfo = groupPathLines[i].Split('\t');
	            pathArr[i - lastIndex] = new gameConfig.PathInfo(Convert.ToInt32(pathInfo[0]), Convert.ToInt32(pathInfo[1]));
	        }
	        gameConfig.GroupPathConfig.table.Add((count + lastIndex - lastIndex), pathArr);
	        lastIndex += count;
		}

		// 五列
		{
	        int count = 5;
	        gameConfig.PathInfo[] pathArr = new gameConfig.PathInfo[count];
	        for (var i = lastIndex; i < (lastIndex + count); ++i)
	        {
	            string[] pathInfo = groupPathLines[i].Split('\t');
	            pathArr[i - lastIndex] = new gameConfig.PathInfo(Convert.ToInt32(pathInfo[0]), Convert.ToInt32(pathInfo[1]));
	        }
	        gameConfig.GroupPathConfig.table.Add((count + lastIndex - lastIndex), pathArr);
	        lastIndex += count;
		}

		// 六列
		{
	        int count = 6;
	        gameConfig.PathInfo[] pathArr = new gameConfig.PathInfo[count];
	        for (var i = lastIndex; i < (lastIndex + count); ++i)
	        {
	            string[] pathInfo = groupPathLines[i].Split('\t');
	            pathArr[i - lastIndex] = new gameConfig.PathInfo(Convert.ToInt32(pathInfo[0]), Convert.ToInt32(pathInfo[1]));
	        }
	        // The last block does not advance lastIndex, since no block reads after it.
	        gameConfig.GroupPathConfig.table.Add((count + lastIndex - lastIndex), pathArr);
		}
    }
	#endregion



}
