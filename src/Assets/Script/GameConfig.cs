/*
 * Holds integer codes for the game's award, dialog, fish, mode, state, prop and user-change kinds,
 * along with fixed screen size and edge constants. Each enum gives its values explicitly, so the
 * numbers stay fixed. Some members are powers of two that can be combined as bits. Others use -1
 * or -2 to sit apart from the zero-based members.
 */
namespace gameConfig
{
	public enum AwardType
	{
		Login = 0,
		OnLine = 1,
		Achieve = 2,
		Island = 3,
	}

	/// <summary>
	/// Each constant is a distinct power of two (2, 4, 8), so buffs combine with | and test with
	/// &amp;; for example 2 | 8 = 10 holds MiniGun and FireRate.
	/// </summary>
	public struct BuffType
	{
		public const int MiniGun = 2;
		public const int LockFire = 4;
		public const int FireRate = 8;
	}

	/// <summary>
	/// None is -1, so default(DialogState) is OnAchievement (0), not None.
	/// </summary>
	public enum DialogState
	{
		None = -1,
		OnAchievement = 0,
		OnWareHouse = 1,
		OnShop = 2,
	}

	public enum Excepion
	{
		fastGunLegacy = 0,
		diffuseGunLegacy = 1,
		empty = 2,
		holdIslandUpper = 3,
		forceLowToHoldIsland = 4,
		diamondLowToRefreshIsland = 5,
		coinLowToSearchCloud = 6,
	}

	public enum FishTideModel
	{
		Cruise = 0,
		Cross = 1,
		Similar = 2,
		Chain = 3,
	}

	/// <summary>
	/// Several names alias one value: 21, 22, 23 and 24 each have more than one name, and 23 has
	/// three. A switch cannot list aliases as separate cases, and the name ToString returns for a
	/// shared value is not defined. Because none is -1, the default value is little_00_hudiefeiyu.
	/// </summary>
	public enum FishType
	{
		none = -1,
		little_00_hudiefeiyu = 0,
		little_01_xueyu = 1,
		little_02_nianyu = 2,
		little_03_jinqiangyu = 3,
		little_04_huangjinyu = 4,
		little_05_xiaochouyu = 5,
		middle_06_fengweiyu = 6,
		middle_07_jianzuiyu = 7,
		middle_08_qiyu = 8,
		middle_09_haigui = 9,
		middle_10_shiziyu = 10,
		middle_11_hetun = 11,
		middle_12_denglongyu = 12,
		middle_13_bianfuyu = 13,
		middle_14_haitun = 14,
		large_15_shayu = 15,
		large_16_chuitousha = 16,
		large_17_dujiaojing = 17,
		large_18_long = 18,
		large_19_likui = 19,
		special_20_noShape = 20,
		special_21_partBomb = 21,
		special_22_volcano = 22,
		special_23_tongleiyu = 23,
		special_24_lianxianyu = 24,
		special_01_jubuzhadan = 21,
		special_02_qupingzhadan = 22,
		special_03_dabaozha = 23,
		special_04_lianjiran = 24,
		special_05_jinbiyu = 20,
		Bing = 23,
	}

	public enum GameModel
	{
		/// <summary>
		/// Wait and Normal are negative, which leaves 0 to 5 for the other modes.
		/// </summary>
		Wait = -2,
		Normal = -1,
		GoldFishGroupModel = 0,
		BountyModel = 1,
		ZombieFishModel = 2,
		FireLineModel = 3,
		SeriesFishModel = 4,
		Tide = 5,
	}

	public enum GameState
	{
		OnLoading = 0,
		OnGame = 1,
		OnMiddleUI = 2,
		OnLogin = 3,
		OnGuide = 4,
		Start = 5,
	}

	public enum LockFlagType
	{
		SetFlag = 0,
		ReleaseFlag = 1,
	}

	public enum NetTipType
	{
		Connect = 0,
		Heart = 1,
		Reconnect = 2,
		Down = 3,
		Maintenance = 4,
		Full = 5,
	}

	/// <summary>
	/// The values 1, 2, 4 and 8 are separate bits, so ExtraExp | Lock = 5 keeps both props in one
	/// int.
	/// </summary>
	public enum PropType
	{
		ExtraExp = 1,
		AutoFire = 2,
		Lock = 4,
		FastFire = 8,
	}

	public enum PropsIndex
	{
		percent_5 = 0,
		percent_25 = 1,
		lock_target = 2,
		percent_50 = 3,
		TurnTablePropsIndex = 14,
		certainType_41 = 41,
		certainType_42 = 42,
		certainType_43 = 43,
		certainType_44 = 44,
		certainType_45 = 45,
	}

	public struct ScreenDesignSize
	{
		public const int width = 1280;
		public const int height = 720;
	}

	public struct ScreenEdge
	{
		/// <summary>
		/// The half-extents 53.34 by 30 give a ratio of about 1.778, which matches the 1280 by 720
		/// design size.
		/// </summary>
		public const float maxForward = 30f;
		public const float maxBack = -30f;
		public const float maxLeft = -53.34f;
		public const float maxRight = 53.34f;
	}

	public enum batteryType
	{
		ziDongPao = 4,
		Lightning = 21,
		bomb = 22,
	}

	public enum propState
	{
		twinkle = 2,
		seekFish = 4,
		doubleTime = 8,
	}

	public enum userInfoChangeType
	{
		CoinChanged = 0,
		DiamondChanged = 1,
		ExperinenceChanged = 2,
		LevelChanged = 3,
		DoubleExpPropChanged = 4,
		DoubleCoinPropChanged = 5,
		LockPropChanged = 6,
		ViolentPropChanged = 7,
		VipLevelChanged = 8,
		TideStart = 9,
		TideEnd = 10,
		GuideStart = 11,
		Version = 12,
		GunValueChanged = 13,
		PearlNumChange = 14,
	}
}
