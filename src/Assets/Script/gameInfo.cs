/*
 * Holds the client's session state in one lazily created object: the logged-in user, owned
 * weapons, pending awards, activities, other players at the table, and the current scene, state
 * and fishing mode. Server reply handlers write this state and then call into whichever UI is
 * live, choosing it by CurrentState or by whether MiddleScene has been set. handleLogin has to run
 * before the table handlers, because handleSelfEnterDesk reads the weapon entry for the current
 * battery type that login fills in. A background thread counts the online-award timer down every
 * half second, sharing mLeftTimeToGetOnlineAward with handleGetAwardOk under a lock on this
 * instance.
 */
using UnityEngine;
using System.Threading;
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using MileZa.Net;
using sg.gf.mina.Entity;
using LitJson;

public class gameInfo
{
    private static gameInfo instance = null;
    /// <summary>
    /// Creates the single instance on the first call and returns that same object on every later
    /// call.
    /// </summary>
    public static gameInfo getInstance()
    {
        if (instance == null)
        {
            instance = new gameInfo();
        }

        return instance;
    }

    public Thread TimeThread
    {
        get
        {
            return mTimeThread;
        }
    }
    Thread mTimeThread;

    public TextAsset nickTxt;

    /// <summary>
    /// checkVersion compares the server-reported version against this value, and only a strictly
    /// larger server value opens the update dialog.
    /// </summary>
    const int mVersion = 40005;
    public int VerCode
    {
        get
        {
            return mVersion;
        }
    }

    //排行榜奖励物品类型(与道具ID一致)
    public enum ITEM_TYPE
    {
        ITEM_TYPE_DIAMOND = 4,  //钻石
        ITEM_TYPE_MONEY = 5,    //金币
        ITEM_TYPE_SCORE = 14,   //珍珠
    }
    #region 关卡数据

    bool mHasEnterDesk = false;
    bool mIsInPaying = false;
    public bool HasEnterDesk { get { return mHasEnterDesk; } set { mHasEnterDesk = value; } }
    public bool IsInPaying { get { return mIsInPaying; } set { mIsInPaying = value; } }
    bool mCanSpeak = true;
    public bool CanSpeak { get { return mCanSpeak; } set { mCanSpeak = value; } }

    byte mCurrentSceneIndex = 0;
    byte mCurrentBatteryType = 0;
    int mCurrentSpecialBatteryType;
    gameConfig.GameModel mCurrentModel = gameConfig.GameModel.Normal;
    gameConfig.GameModel mSpawnFishModel = gameConfig.GameModel.Normal;
    gameConfig.GameState mCurrentState;
    int mCurrentProp = 0;//1自动2锁定3扫射

    /// <summary>
    /// The setter changes Global's texture mode only when the index crosses into or out of scene 4.
    /// For example, 2→4 sets Ori2GoldTex, 4→1 sets Gold2OriTex, and 1→3 or 4→4 leaves g_emType as
    /// it was.
    /// </summary>
    public byte CurrentSceneIndex
    {
        get
        {
            return mCurrentSceneIndex;
        }
        set
        {
            if (mCurrentSceneIndex != 4 && value == 4)  //转向骨鱼场景
            {
                Global.Instance.g_emType = emFishTexType.em_Type_Ori2GoldTex;
            }
            else if (mCurrentSceneIndex == 4 && value != 4) //转向非骨鱼场景
            {
                Global.Instance.g_emType = emFishTexType.em_Type_Gold2OriTex;
            }
            mCurrentSceneIndex = value;
        }
    }
    public byte CurrentBatteryType { get { return mCurrentBatteryType; } set { mCurrentBatteryType = value; } }
    public int CurrentSpecialBatteryType { get { return mCurrentSpecialBatteryType; } set { mCurrentSpecialBatteryType = value; } }
    public gameConfig.GameState CurrentState { get { return mCurrentState; } set { mCurrentState = value; } }
    public int CurrentProp { get { return mCurrentProp; } set { mCurrentProp = value; } }
    public gameConfig.GameModel CurrentModel { get { return mCurrentModel; } set { mCurrentModel = value; } }
    public gameConfig.GameModel SpawnFishModel { get { return mSpawnFishModel; } set { mSpawnFishModel = value; } }


    gameScene mGameScene;
    middleScene mMiddleScene;
    WareHouseDialogUI mWareHouseScene;
    loadScene mLoadScene;
    public gameScene GameScene { get { return mGameScene; } set { mGameScene = value; } }
    public middleScene MiddleScene { get { return mMiddleScene; } set { mMiddleScene = value; } }
    public WareHouseDialogUI WareHouseScene { get { return mWareHouseScene; } set { mWareHouseScene = value; } }
    public loadScene LoadScene { get { return mLoadScene; } set { mLoadScene = value; } }

    int mRefreshIslandTime = 0;
    public int RefreshIslandTime { get { return mRefreshIslandTime; } set { mRefreshIslandTime = value; } }

    float mTideLeftTime = 0;
    /// <summary>
    /// Written only by handleSelfEnterDesk, which converts the server's millisecond tide countdown
    /// to seconds.
    /// </summary>
    public float TideLeftTime { get { return mTideLeftTime; } }
    #endregion

    /// <summary>
    /// 时触发，由于是静态单例对象，当dispatchEvent时可能还没实例化GameParameter而报错，因此Lazy Init
    /// </summary>
    static Parameters mGameParameter = new Parameters();
    /// <summary>
    /// Static and built at type load, so it can be read before getInstance has ever been called.
    /// </summary>
    public static Parameters GameParameter { get { return mGameParameter; } }

    #region 用户信息
    string mUserAccount; //user_acct
    int mUserId = 0; //user_id
    string mNORDETIAGameId;
    string mUserNickName;
    int mHaveNORDETIAGuideAward = 0;

    int mUserIsBind; //是否绑定
    public string UserAccount { get { return mUserAccount; } set { mUserAccount = value; } }
    public int UserId { get { return mUserId; } set { mUserId = value; } }
    public string NORDETIAGameId { get { return mNORDETIAGameId; } set { mNORDETIAGameId = value; } }
    public string UserNickName { get { return mUserNickName; } set { mUserNickName = value; } }
    public int HaveNORDETIAGuideAward { get { return mHaveNORDETIAGuideAward; } set { mHaveNORDETIAGuideAward = value; } }
    public int UserIsBind { get { return mUserIsBind; } set { mUserIsBind = value; } }

    bool mIsCallingSDK = false;
    public bool IsCallingSDK { get { return mIsCallingSDK; } set { mIsCallingSDK = value; } }

    //在线奖励相关信息
    /// <summary>
    /// 在线奖励的预计发生时间
    /// </summary>
    DateTime onlineAwardEta;
    int mOnlineAwardNowAward; //当前可以领取的奖励值
    public int onlineAwardNowAward { get { return mOnlineAwardNowAward; } set { this.mOnlineAwardNowAward = value; } }

    bool mOnlineAwardFinished = false; //是否领取本次在线时长的奖励。
    public bool onlineAwardFinished { get { return mOnlineAwardFinished; } set { this.mOnlineAwardFinished = value; } }

    Defines.IosPayTypeE mOpenIosPay;
    public Defines.IosPayTypeE OpenIosPay { get { return mOpenIosPay; } set { mOpenIosPay = value; } }

    userInfo mUserSelf;
    public userInfo UserSelf { get { return mUserSelf; } }

    userGameInfo mUserGameInfo;
    public userGameInfo UserGameInfo { get { return mUserGameInfo; } }

    setInfo mSetInfo;
    public setInfo SetInfo { get { return mSetInfo; } set { mSetInfo = value; } }

    Dictionary<byte, weaponInfo> mWeaponInfo = new Dictionary<byte, weaponInfo>();
    public Dictionary<byte, weaponInfo> WeaponInfo { get { return mWeaponInfo; } }

    List<userInfo> mOtherUserInfo = new List<userInfo>();
    public List<userInfo> OtherUserInfo { get { return mOtherUserInfo; } }

    List<userGameInfo> mOtherUserGameInfo = new List<userGameInfo>();
    public List<userGameInfo> OtherUserGameInfo { get { return mOtherUserGameInfo; } }

    Dictionary<int, activityInfo> mActivitys = new Dictionary<int, activityInfo>();
    public Dictionary<int, activityInfo> Activitys { get { return mActivitys; } }

    loginAward mLoginAward = null;
    public loginAward LoginAward { get { return mLoginAward; } set { mLoginAward = value; } }

    onlineAward mOnlineAward = null;
    public onlineAward OnlineAward { get { return mOnlineAward; } }

    List<achieveAward> mAchieveAwards = new List<achieveAward>();
    public List<achieveAward> AchieveAwards { get { return mAchieveAwards; } }
    /// <summary>
    /// Stays an all-zero Rect until setVisibleScreen runs, and while it does, isFishInScreen
    /// returns false for every point.
    /// </summary>
    Rect VisibleScreen;
    #endregion
    /// <summary>
    /// Fixed at 14 slots, and GetPlatGoodsInfo scans every one of them.
    /// </summary>
    public MinaPlatGoods[] platgoods = new MinaPlatGoods[14];
    /// <summary>
    /// Seconds until the timed online award is ready. It is clamped at 0 by the timer thread, and
    /// -1 means no further timed level remains.
    /// </summary>
    float mLeftTimeToGetOnlineAward = 0;
    int mCurrentTimingOnlineAwardLevel = 0;
    public float LeftTimeToGetOnlineAward { get { return mLeftTimeToGetOnlineAward; } }
    public int CurrentTimingOnlineAwardLevel { get { return mCurrentTimingOnlineAwardLevel; } }

    public static void swap<T>(ref T lhs, ref  T rhs)
    {
        // Exchanges the two referenced variables through a temporary.
        T temp = lhs;
        lhs = rhs;
        rhs = temp;
    }

    /**
     * 获取平台商品信息
     * big,平台商品大类
     * small,平台商品小类
     * 
     * 返回MinaPlatGoods
     */
    public MinaPlatGoods GetPlatGoodsInfo(int big, int small)
    {
        // The loop doesn't stop at a match, so the last entry with the same big and small type
        // wins. If nothing matches, the caller gets this freshly constructed default object.
        MinaPlatGoods mp = new MinaPlatGoods();
        foreach (MinaPlatGoods pg in platgoods)
        {
            if (pg.bigtype == big && pg.smalltype == small)
            {
                mp = pg;
            }
        }
        return mp;
    }

    /**
     * MD5网页安全加密
     */
    public string cryptoCode(string src)
    {
        // Delegates the MD5 digest of src to DigestTools.
        return DigestTools.GetMD5(src);
    }
    //创建计时线程
    private void CreateTimeThread()
    {
        // The thread is marked as a background thread so it can't keep the process alive. It runs
        // caculateTime until it is aborted.
        mTimeThread = new Thread(new ThreadStart(caculateTime));
        mTimeThread.IsBackground = true;
        mTimeThread.Start();
    }
    //计算倒计时
    void caculateTime() {
        // Subtracts the real elapsed time between wake-ups rather than a fixed 500 ms, so a late
        // wake-up doesn't skew the countdown. For example, with 3.0 s left and 0.52 s elapsed, the
        // value becomes 2.48. The loop never exits on its own.
        TimeSpan lastTimeSpan = new TimeSpan(DateTime.Now.Ticks);
        while (true)
        {
            TimeSpan dtime = new TimeSpan(DateTime.Now.Ticks);
            float deltaTime = (float)dtime.Subtract(lastTimeSpan).TotalSeconds;

            // Takes the same lock as handleGetAwardOk, so a reset to the next level's full time
            // isn't lost against this read-modify-write.
            lock (this)
            {
                mLeftTimeToGetOnlineAward -= deltaTime;
                if (mLeftTimeToGetOnlineAward <= 0)
                {
                    mLeftTimeToGetOnlineAward = 0;
                }
            }
            lastTimeSpan = dtime;
            Thread.Sleep(500);
        }
    }
    /// <summary>
    /// 中心服务器回发的登录信息
    /// </summary>
    /// <param name="loginInfo"></param>
    public void handleLogin(MsgEntityLogin loginInfo)
    {
        // Parsing the string form of bOpenIosPay turns the server's numeric flag into the enum.
        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Login);
        this.OpenIosPay = (Defines.IosPayTypeE)System.Enum.Parse(typeof(Defines.IosPayTypeE), loginInfo.bOpenIosPay.ToString());
        // Clearing first matters for re-login and account switching. Without it, mWeaponInfo.Add
        // below would throw on weapon keys that already exist, and the old timer thread would keep
        // running.
        clearUserInfo();
        mUserId = loginInfo.user.userid;
        
        if (loginInfo.isBind == 1)  //已绑定
        {
            mNORDETIAGameId = loginInfo.jjhgameid;
        }
        else
        {
            mNORDETIAGameId = string.Empty;
        }

        mUserSelf = new userInfo(loginInfo.user, loginInfo.daojus);
        mUserIsBind = loginInfo.isBind;
        mHaveNORDETIAGuideAward = loginInfo.isHaveNORDETIAGuideAward;

        int[] forceArray = loginInfo.weaponforceinfo;
        // The array index is the weapon type, and -1 marks a weapon that isn't owned.
        // mCurrentBatteryType ends on the highest owned index, so [3, -1, 0] adds weapons 0 and 2
        // and selects 2.
        for (byte i = 0; i < forceArray.Length; i++)
        {
            if (forceArray[i] != -1)
            {
                mWeaponInfo.Add(i, new weaponInfo(i, (byte)forceArray[i]));
                mCurrentBatteryType = i;
            }
        }
        mCurrentSpecialBatteryType = -1;

        // Iterates awardCount entries rather than the array length. A later login or online award
        // replaces an earlier one, while achievement awards accumulate.
        for (int i = 0; i < loginInfo.awardCount; i++)
        {
            MinaAward award = loginInfo.awards[i];
            if (award.type == (int)gameConfig.AwardType.Login) //登陆奖励
            {
                mLoginAward = new loginAward(award.awardid, (byte)award.param1, award.param2);
            }
            else if (award.type == (int)gameConfig.AwardType.OnLine)//在线奖励
            {
                mOnlineAward = new onlineAward(award.awardid, (byte)award.param1);
            }
            else if (award.type == (int)gameConfig.AwardType.Achieve)//成就
            {
                mAchieveAwards.Add(new achieveAward(award.awardid, (byte)award.param1, (byte)award.param2));
            }
        }
        if (mAchieveAwards.Count > 0)
        {
            // Orders the achievement awards with achieveAward.compareByLevel.
            mAchieveAwards.Sort(achieveAward.compareByLevel);
        }
        //根据“在线时长”计算出距离可以领取奖励的剩余时间
        if (mOnlineAward == null)
        {
            // The countdown starts only when no online award is already claimable, and it is the
            // configured time for the current level minus time already accrued. For example, a
            // level time of 600 with onlineawardtime 150 leaves 450. A level past the end of the
            // table means no further timed award, marked -1.
            if (loginInfo.onlinetype < gameConfig.GameData.onlineAwardTime.Length)
            {
                mLeftTimeToGetOnlineAward = gameConfig.GameData.onlineAwardTime[loginInfo.onlinetype] - loginInfo.onlineawardtime;
                mCurrentTimingOnlineAwardLevel = loginInfo.onlinetype;
                CreateTimeThread();
            }
            else
            {
                mLeftTimeToGetOnlineAward = -1;
            }
        }
        //根据当前场景告诉场景消息回来了
        if (mCurrentState == gameConfig.GameState.OnLogin || mCurrentState == gameConfig.GameState.OnLoading)
        {
            // Coming from login or loading, the lobby scene is loaded. When already in the lobby,
            // the open panels are refreshed in place instead.
            SceneMgr.Instance.EnterAsyncSceneByName("middleScene1");
        }
        else if (mCurrentState == gameConfig.GameState.OnMiddleUI)
        {
            //进入大厅直接刷新
            PersonalInfoUI.Instance.InfoModifyCallback();
            // The bind flag decides whether the bind panel or the register panel gets resynced.
            if (UserIsBind == 1)//"已绑定"
            {
                Panel_BindNORDETIA.Instance.SynBindNORDETIACallback();
            }
            else
            {
                Panel_Register.Instance.SynRegisterCallback();
            }
        }
    }
    /// <summary>
    /// 清理用户信息
    /// </summary>
    private void clearUserInfo()
    {
        // Resets only login-derived data. The online countdown value and level are left for
        // handleLogin to overwrite.
        mUserSelf = null;
        mWeaponInfo.Clear();
        mLoginAward = null;
        mOnlineAward = null;
        mAchieveAwards.Clear();
        //关闭线程，否则登出后切换账号导致线程异常
        if (mTimeThread != null)
            mTimeThread.Abort();
        // Nulling the field lets the null checks in handleGetAwardOk start a fresh thread later.
        mTimeThread = null;

    }
    /// <summary>
    /// 清理渔场相关信息，也就是通行///证下的信息
    /// </summary>
    void clearUserGameInfo()
    {
        // Called on every self table entry, so the players from a previous table don't linger in
        // the lists.
        mCurrentProp = 0;
        mUserGameInfo = null;
        mOtherUserInfo.Clear();
        mOtherUserGameInfo.Clear();
    }
    /// <summary>
    /// 中心服务器返回的“在线奖励”
    /// </summary>
    /// <param name="award"></param>
    public void handleOnlineAward(MsgEntityOnlineAward award)
    {
        // A coin value of -1 marks the award as finished with nothing to show. The ETA is now plus
        // award.time milliseconds, and a negative time leaves it at now, so getOnlineAwardTimeLeft
        // reports 0.
        mOnlineAwardFinished = false;

        if (award.coin == -1)
        {
            mOnlineAwardFinished = true;
            onlineAwardNowAward = 0; //为0就不要去显示刷新在线奖励了
        }
        else
        {
            onlineAwardNowAward = award.coin;
        }
        onlineAwardEta = DateTime.Now;
        if (award.time >= 0)
        {
            onlineAwardEta = onlineAwardEta.AddMilliseconds(award.time);
        }

    }
    /// <summary>
    /// “距离中心服务器预计发放在线奖励的剩余时间”
    /// </summary>
    /// <returns></returns>
    public int getOnlineAwardTimeLeft()
    {
        // The seconds are truncated toward zero and clamped at 0, so 2.9 s left returns 2 and a
        // past ETA returns 0. Before any handleOnlineAward, the ETA is DateTime's default, which
        // also yields 0.
        DateTime current = DateTime.Now;
        TimeSpan offset = onlineAwardEta.Subtract(current);
        int offsetSeconds = (int)offset.TotalSeconds;
        if (offsetSeconds <= 0)
            offsetSeconds = 0;

        return offsetSeconds;
    }
    /// <summary>
    /// 中心服务器回发给大厅的“活动信息”
    /// </summary>
    /// <param name="activityInfo"></param>
    public void handleActivitys(MsgEntitylogingonggao activityInfoMsg)
    {
        // An incoming activity replaces a stored one with the same Index. Activities that are
        // absent from the message stay in the dictionary.
        for (int i = 0; i < activityInfoMsg.logingonggaocount; i++)
        {
            activityInfo a = new activityInfo(activityInfoMsg.logingonggaos[i]);
			if (mActivitys.ContainsKey(a.Index))
			{
				mActivitys.Remove(a.Index);
			}
            mActivitys.Add(a.Index, a);
        }
    }
    /// <summary>
    /// 进入渔场之后自己的信息（服务器回发）
    /// </summary>
    /// <param name="selfEnterDeskInfo"></param>
    public void handleSelfEnterDesk(MsgEntityInDeskOwn selfEnterDeskInfo)
    {
        // Requires handleLogin to have run, because mWeaponInfo[mCurrentBatteryType] throws
        // KeyNotFoundException if that weapon key is missing.
        clearUserGameInfo();

        mUserGameInfo = new userGameInfo(selfEnterDeskInfo.userofdesk, selfEnterDeskInfo.zhuohao);
        int weaponLevelOffset = Util.GetWeaponInfoById(mCurrentBatteryType).LevelOffset;
        int weaponLevel = mWeaponInfo[mCurrentBatteryType].Level;
        // The maximum gun value is looked up at the weapon's level offset plus its level, so
        // offset 10 and level 3 read focus entry 13.
        mUserGameInfo.MaxGunValue = Singleton<HawkResource>.Instance.LoadWeaponFocus(weaponLevelOffset + weaponLevel).value;
        // GunValue takes MinGunValue as the userGameInfo constructor left it, and only then is
        // MinGunValue replaced by the per-weapon table value. Swapping these two lines changes the
        // starting gun value.
        mUserGameInfo.GunValue = mUserGameInfo.MinGunValue;
        mUserGameInfo.MinGunValue = gameConfig.GameData.WeaponMinGunValue[mCurrentBatteryType]; //MinGunValue直接设置成min值

        // userothers and userofdeskOthers are parallel arrays indexed by slot. Null slots are
        // skipped, so the two lists grow together and stay aligned by position.
        for (int i = 0; i < selfEnterDeskInfo.userothers.Length; i++)
        {
            if (selfEnterDeskInfo.userothers[i] != null)
            {
                userInfo otherUser = new userInfo(selfEnterDeskInfo.userothers[i]);
                mOtherUserInfo.Add(otherUser);
                userGameInfo otherUserGame = new userGameInfo(selfEnterDeskInfo.userofdeskOthers[i], mUserGameInfo.TableId);
                mOtherUserGameInfo.Add(otherUserGame);
            }
        }
        // The millisecond value is divided by 1000 to store seconds in mTideLeftTime.
        if (selfEnterDeskInfo.fishChaotime != 0)    //收到的鱼潮倒计时不为0时处于鱼潮等待状态
        {
            mCurrentModel = gameConfig.GameModel.Wait;
            mTideLeftTime = selfEnterDeskInfo.fishChaotime / 1000;   //convert to second
        }
        else
        {
            mCurrentModel = gameConfig.GameModel.Normal;
        }

        // From the lobby the game scene is loaded. When already in the game, the existing scene is
        // re-initialised with the new data.
        if (mCurrentState == gameConfig.GameState.OnMiddleUI)
        {
            SceneMgr.Instance.EnterAsyncSceneByName("gameScene1"); 
        }
        else if (mCurrentState == gameConfig.GameState.OnGame)
        {
            mGameScene.initScene();
        }
    }
    /// <summary>
    /// 服务器回发别人进入渔场之后的信息
    /// </summary>
    /// <param name="otherEnterDeskInfo"></param>
    public void handleSomeoneEnterDesk(MsgEntityInDeskOther otherEnterDeskInfo)
    {
        // Reads mUserGameInfo.TableId, so this needs a prior self entry. Outside OnGame the new
        // player is dropped and isn't added to mOtherUserInfo.
        userInfo otherUser = new userInfo(otherEnterDeskInfo.user);
        userGameInfo otherUserGame = new userGameInfo(otherEnterDeskInfo.userofdesk, mUserGameInfo.TableId);
        if (CurrentState == gameConfig.GameState.OnGame)
        {
            mGameScene.handleSomeoneEnterDesk(otherUser, otherUserGame,otherEnterDeskInfo.user.userid);
        }
    }
    /// <summary>
    /// 服务器回发兵器信息变化(财付符强化等引起)
    /// </summary>
    /// <param name="weaponInfo"></param>
    public void handleWeaponAttributeChanged(MsgEntityWeaponforce weaponInfo)
    {
        //如果是当前使用的武器，改变玩家的财富值
        if (weaponInfo.weapontype == mCurrentBatteryType)
        {
            // Only the weapon currently in use updates the live maximum gun value. The stored
            // level and the level-up dialog are updated for any weapon type.
            int weaponLevelOffset = Singleton<HawkResource>.Instance.GetWeaponInfo(weaponInfo.weapontype).LevelOffset;
            mUserGameInfo.MaxGunValue = Singleton<HawkResource>.Instance.LoadWeaponFocus(weaponLevelOffset + weaponInfo.forcelevel).value;
        }
        //保存武器等级信息
        mWeaponInfo[weaponInfo.weapontype].Level = weaponInfo.forcelevel;
        //更新界面显示
        LevelUpDialog.Instance.updateWeaponLevelUp(weaponInfo.weapontype, weaponInfo.forcelevel);
    }
    /// <summary>
    /// 服务器回发的购买信息
    /// </summary>
    /// <param name="payInfo"></param>
    public void handlePurchase(MsgEntityPayCommodity payInfo)
    {
        //购买
        if (payInfo.bigtype == 2)
        {
            // Only purchases with bigtype 2 are handled here. The smalltype becomes a new weapon
            // at level 0, and a weapon already owned is ignored.
            if (!mWeaponInfo.ContainsKey(payInfo.smalltype))
            {
                mWeaponInfo.Add(payInfo.smalltype, new weaponInfo(payInfo.smalltype, 0));
                WareHouseDialogUI.Instance.updateWeaponFocus(payInfo.smalltype, 0);
            }
        }
    }
    /// <summary>
    /// 领取奖励
    /// 主要是向服务器发送请求等待服务器回发。
    /// </summary>
    /// <param name="award"></param>
    public void handleGetAward(MinaAward award)
    {
        // Only online awards are recorded here, and every other award type is ignored.
        if (award.type == (int)gameConfig.AwardType.OnLine)  //台阶奖励领取是最后做服务器回发
        {
            mOnlineAward = new onlineAward(award.awardid, (byte)award.param1);
        }
    }


    /// <summary>
    /// 领取奖励回复处理
    /// </summary>
    /// <param name="award"></param>
    public void handleGetAwardOk(MinaAward award)
    {
        if (award.type == (int)gameConfig.AwardType.OnLine)  //台阶奖励
        {
            // Claiming the last level stops the countdown thread and sets the timer to -1. Any
            // other level advances to the next one and resets the countdown to that level's full
            // time, so with four levels, claiming level 1 starts timing level 2 and claiming level
            // 3 ends the countdown.
            if (award.param1 == gameConfig.GameData.onlineAwardTime.Length - 1)  //param1是级数,  onlinetype奖励级数
            {
                //关闭线程
                if (mTimeThread != null)
                {
                    mTimeThread.Abort();
                    mTimeThread = null;
                }
                mLeftTimeToGetOnlineAward = -1;
            }
            else
            {
                mCurrentTimingOnlineAwardLevel = award.param1 + 1;
                lock (this)
                    mLeftTimeToGetOnlineAward = gameConfig.GameData.onlineAwardTime[award.param1 + 1];
                if (mTimeThread == null)
                {
                    CreateTimeThread();
                }
            }
            //刷新现有在线奖励
            mOnlineAward = null;
        }
        else if (award.type == (int)gameConfig.AwardType.Login)  //登陆
        {
            //刷新现有在线奖励
            mLoginAward = null;
            // The lobby is told about a login award claim only while the lobby is the active
            // state.
            if (mCurrentState == gameConfig.GameState.OnMiddleUI)
            {
                mMiddleScene.handleGetAwardOk((byte)award.param1);
            }
        }
    }

    /// <summary>
    /// 第一次与中心服务器通信返回的版本信息
    /// </summary>
    /// <param name="version"></param>
    public void checkVersion(int version)
    {
        if (version > mVersion)//判断版本更新
        {
            UpdateVersionUI.Instance.Show();
        }
        else
        {
            string udid = MonoSingleton<netManager>.Instance.getUDID();
            DataRoot data = LocalDataMgr.GetInstance().GetDataRoot();

            // Reached when the client version isn't older than the server's. It sends the device
            // UDID together with the client source type.
            NetMgr.GetSingletonPtr().SendClientInfo(udid, LocalDataMgr.CLIENT_SRC_TYPE);
        }
    }
    /// <summary>
    /// 不能自动登录后进入登录注册界面
    /// </summary>
    public void handleNotAutoLogin()
    {
        SceneMgr.Instance.EnterAsyncSceneByName("loginScene1");
    }
    /// <summary>
    /// 修改形象回复
    /// </summary>
    /// <param name="index">修改头像回复</param>
    public void handleModifyImageindex(int index)
    {
        // mUserSelf must already be set by handleLogin. The UI refresh runs only once the lobby
        // scene has registered itself.
        mUserSelf.Avator = index;

        //这里要考虑中心服务器和UI组件更新的同步问题
        if (mMiddleScene != null)
        {
            UserInfoModifyUI.Instance.InfoModifyCallback();
        }
    }
    /// <summary>
    /// 修改个人信息
    /// </summary>
    /// <param name="n">昵称</param>
    /// <param name="s">性别</param>
    /// <param name="p">手机号</param>
    public void handleModifyPersonalInfo(string n, int s, string p)
    {
        // Updates the cached profile first, then refreshes both profile panels when the lobby
        // exists.
        mUserSelf.NickName = n;
        mUserSelf.Sex = s;
        mUserSelf.PhoneNum = p;

        if (mMiddleScene != null)    //该值为NULL时banner场景还未切换过来
        {
            PersonalInfoUI.Instance.InfoModifyCallback();
            UserInfoModifyUI.Instance.InfoModifyCallback();
        }
    }
    /// <summary>
    /// 查询银行
    /// </summary>
    /// <param name="value"></param>
    public void handleQueryGold(long value)
    {
        if (mMiddleScene != null)    //该值为NULL时banner场景还未切换过来
        {
            PersonalInfoUI.Instance.updateInfo();
            // The bank amount is stored only while the lobby exists, and in any other state the
            // value is dropped.
            Singleton<BankDataMgr>.Instance.BankNum = value;
        }
    }
    /// <summary>
    /// 服务器回发取钱结果
    /// </summary>
    /// <param name="value"></param>
    public void handleFetchGold(long value)
    {
        if (mMiddleScene != null)    //该值为NULL时banner场景还未切换过来
        {
            PersonalInfoUI.Instance.updateInfo();
            FortuneCenterUI.Instance.handleFetchGold(value);
        }
    }
    /// <summary>
    /// 服务器回发存钱结果
    /// </summary>
    /// <param name="value"></param>
    public void handleDepositGold(long value)
    {
        if (mMiddleScene != null)    //该值为NULL时banner场景还未切换过来
        {
            PersonalInfoUI.Instance.updateInfo();
            FortuneCenterUI.Instance.DepositGoldCallback(value);
        }
    }

    /// <summary>
    /// 服务器回发绑定金手指结果
    /// </summary>
    /// <param name="phone"></param>
    /// <param name="iGameID"></param>
    public void handleBindJJHOK(string phone, int iGameID)
    {
        // Marks the account as bound, stores the phone number and keeps the game id as its decimal
        // string, before resyncing every panel that shows binding state.
        mUserIsBind = 1;
        mUserSelf.PhoneNum = phone;
        getInstance().NORDETIAGameId = iGameID.ToString();

        if (mMiddleScene != null)    //该值为NULL时banner场景还未切换过来
        {
            PersonalInfoUI.Instance.updateInfo();
            UserInfoModifyUI.Instance.InfoModifyCallback();
            Panel_BindNORDETIA.Instance.SynBindNORDETIACallback();
            Panel_Register.Instance.SynRegisterCallback();
        }
    }
    /// <summary>
    /// 服务器回发查询魅力值
    /// </summary>
    /// <param name="value"></param>
    public void handleQueryCharm(MsgEntityCharmValue value)
    {
        // Forwards the charm value and remaining operation count to the bank data holder.
        Singleton<BankDataMgr>.Instance.UpdateCharmData(value.charmValue, value.restOptTimes);
    }
    /// <summary>
    /// 收到交换魅力值兑换结果
    /// </summary>
    /// <param name="value"></param>
    public void handleExchangeCharm(MsgEntityCharmValue value)
    {
        FortuneCenterUI.Instance.CharmExchangeCallback(value);
    }
    /// <summary>
    /// 中心服务器回发看达哥
    /// </summary>
    /// <param name="fishDeadArray">被杀的鱼的情况</param>
    /// <param name="coin">本玩家分得金币</param>
    public void handleBingo(MinaFish[] fishDeadArray, long coin, int index)
    {
        // Shows the bingo effect at most once per message, triggered by the first non-null fish
        // whose type is in 13–24 inclusive and isn't the Bing type.
        int count = fishDeadArray.Length;
        for (int i = 0; i < count; i++)
        {
            MinaFish fish = fishDeadArray[i];
            if (fish != null && fish.nFishType != (int)gameConfig.FishType.Bing && fish.nFishType >= 13 && fish.nFishType <= 24)
            {
                mGameScene.showBingo(coin, index);
                break;
            }
        }
    }


    /// <summary>
    /// 中心服务器回发苹果支付请求
    /// </summary>
    /// <param name="ipr"></param>
    public void handleIosPayRtn(MsgEntityIosPayRtn ipr)
    {
        // Drops the listed pending iOS orders from local storage.
        LocalDataMgr.GetInstance().RemoveIosPendingOrders(ipr.strUUIDs);
    }

    /// <summary>
    /// 中心服务器回发请求成功
    /// </summary>
    /// <param name="myPayInfo"></param>
    public void handlePayInfo(MsgEntityPayInfo myPayInfo, string strExt = "")
    {
        // Passes the server's pay info to the shop panel with a null first argument.
        Panel_Shop.Instance.acceptOrderParams(null, myPayInfo.payinfo);
    }

    #region 设置参数
    
    public void setVisibleScreen()
    {
        // Captures the screen size in pixels at the moment of the call, so it must run before
        // isFishInScreen is used.
        VisibleScreen = new Rect(0, 0, Screen.width, Screen.height);
    }
    public bool isInScreen(Vector3 pos)
    {

        // Tests only x and z against the world bounds from gameConfig.ScreenEdge, ignoring y.
        // Points that lie exactly on a bound count as inside.
        if (pos.x > gameConfig.ScreenEdge.maxRight || pos.x < gameConfig.ScreenEdge.maxLeft || pos.z < gameConfig.ScreenEdge.maxBack || pos.z > gameConfig.ScreenEdge.maxForward)
        {
            return false;
        }
        return true;
    }
    public bool isFishInScreen(Vector2 pos)
    {
        // Rect.Contains treats the upper x and y edges as exclusive, so a point at exactly
        // Screen.width is outside.
        if (!VisibleScreen.Contains(pos))
        {
            return false;
        }
        return true;
    }

    //保存上次登录userid
    public void saveXmlFile()
    {
        // On first save this builds a userInfo root holding userId (the account) and Id (the
        // numeric user id). Later saves load the file and overwrite both nodes, which throws if
        // either node is missing.
        string filepath = Application.persistentDataPath + "/userInfo.xml";
        XmlDocument doc = new XmlDocument();
        // With no XmlResolver, loading doesn't fetch external DTDs or entities.
        doc.XmlResolver = null;

        if (!File.Exists(filepath))
        {
            FileStream fs = File.Create(filepath);
            fs.Close();

            XmlElement rootNode = doc.CreateElement("userInfo");
            doc.AppendChild(rootNode);
            XmlElement node = doc.CreateElement("userId");
            rootNode.AppendChild(node);
            node.InnerText = mUserAccount;

            node = doc.CreateElement("Id");
            rootNode.AppendChild(node);
            node.InnerText = mUserId.ToString();
            doc.Save(filepath);
        }
        else {
            doc.Load(filepath);
            XmlNode node = doc.SelectSingleNode("userInfo/Id");
            XmlElement element = (XmlElement)node;
            element.InnerText = mUserId.ToString();
            element = (XmlElement)doc.SelectSingleNode("userInfo/userId");
            element.InnerText = mUserAccount;
            doc.Save(filepath);
        }
    }
    #endregion

    #region 订单确认操作
    public void handleConfirmedOrders(string[] confirmedOrderIds)
    {
        // Hands the server-confirmed order ids to LocalDataMgr to remove from the pending list.
        LocalDataMgr.GetInstance().RemovePendingOrders(confirmedOrderIds);
    }
    #endregion
}




//我的信息，也是保存用户设置
public class setInfo
{
    float mGameVolum; //音乐音量
    float mSoundEffectVolum; //音效音量
    /// <summary>
    /// The setter applies the volume to the sound manager immediately, so building a setInfo with
    /// an object initializer also changes the live audio.
    /// </summary>
    public float GameVolum
    {
        get
        {
            return mGameVolum;
        }
        set
        {
            mGameVolum = value;
            soundManager.Instance.setBgMusicVolum(value);
        }
    }
    public float SoundEffectVolum
    {
        get
        {
            return mSoundEffectVolum;
        }
        set
        {
            mSoundEffectVolum = value;
            soundManager.Instance.setSoundEffectVolum(value);
        }
    }
    /// <summary>
    /// These two flags are plain fields with no side effects, and they are saved as they stand.
    /// </summary>
    public bool isForbidChat;//是否禁止聊天
    public bool isMute;//是否静音
}
