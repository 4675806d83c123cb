/*
 * Pumps messages from the network layer into the game's state and UI on the main thread, and links
 * the network connection to the app's lifecycle. Update pulls at most ten received messages per
 * frame from the NetMgr singleton; each is a Hashtable whose "type" entry picks a branch in
 * parseMessage. Most branches cast the "obj" entry to a message class and pass it to gameInfo, the
 * game scene or a manager singleton. Branches that touch the running game first check that the
 * current state is OnGame. Pausing and resuming the app flags the connection as in or out of the
 * background and, on resume, briefly holds back new fish messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using MileZa;
using MileZa.Net;
using sg.gf.mina.Entity;

/// <summary>
/// Lives as one scene object through MonoSingleton; the network is started in Start and stopped in
/// OnDestroy, so the connection lasts as long as this object.
/// </summary>
public class netManager : MonoSingleton<netManager>
{
    /// <summary>
    /// Cached in Awake; every handler reads and writes shared game state through it, so it must be
    /// set before Start or Update run.
    /// </summary>
    private gameInfo mGameInfo;
    /// <summary>
    /// Receives each message by reference from GetOneNetRecvData; a Hashtable with a "type" entry
    /// and, for most types, an "obj" payload, plus extra keys such as "ext" or "index" for some
    /// types.
    /// </summary>
    private Hashtable table;
    /// <summary>
    /// Stays true for 1.5 seconds after the app returns from the background; while set, new fish
    /// messages are dropped rather than spawned.
    /// </summary>
    private bool waitBackStage = false;
    /// <summary>
    /// Per-frame budget of messages; Update counts it down and resets it to ten at the end of each
    /// frame.
    /// </summary>
    private int recvCount = 10;

    /// <summary>
    /// Unity runs Awake before Start and Update, so caching gameInfo here means the first received
    /// message already finds it set.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        mGameInfo = gameInfo.getInstance();
    }

    /// <summary>
    /// Opens the connection once the object is set up, with this device's identifier from getUDID
    /// as the first argument.
    /// </summary>
    void Start()
    {
        NetMgr.GetSingletonPtr().StartNet(MonoSingleton<netManager>.Instance.getUDID(), string.Empty, 0);
    }

    /// <summary>
    /// Handles a bounded batch per frame so that a burst of messages is spread over frames instead
    /// of stalling one; with 25 messages queued, frames handle 10, 10 and then 5.
    /// </summary>
    void Update()
    {
        // The budget is checked first, so once ten messages have been handled this frame no
        // further message is fetched until the next frame.
        while (recvCount > 0 && NetMgr.GetSingletonPtr().GetOneNetRecvData(ref table))
        {
            parseMessage(table);
            // Cleared after each message so the field holds no old message while the next one is
            // fetched into it by reference.
            table = null;
            recvCount--;
        }

        // Reset every frame, whether or not the budget ran out, so each frame starts with a fresh
        // allowance of ten.
        recvCount = 10;
    }

    /// <summary>
    /// Closes the connection when this object goes away and ends the timer thread kept on gameInfo,
    /// if one was started.
    /// </summary>
    void OnDestroy()
    {
        NetMgr.GetSingletonPtr().StopNet();
        // The thread may not exist, so the null check avoids aborting one that was never created.
        if (mGameInfo.TimeThread != null)
        {
            mGameInfo.TimeThread.Abort();
        }
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and false when it comes back.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // While gameInfo marks an SDK call as in progress, the pause is not passed to the network
        // layer, so leaving the app for that SDK does not mark the connection as in the
        // background.
        if (!mGameInfo.IsCallingSDK)
        {
            NetMgr.GetSingletonPtr().SetInBackstage(pauseStatus);
        }

        if (pauseStatus) 
        {
            Debug.Log("============INTO BACKROUND================");
        }
        else
        {
            // Set before the coroutine starts so that fish messages arriving during the 1.5 second
            // wait are already ignored; each resume starts its own coroutine, and the first one to
            // finish clears the flag.
            waitBackStage = true;
            StartCoroutine(waitBackFromBackstage());
            Debug.Log("============BACK FROM BACKROUND================");
        }

    }

    /// <summary>
    /// Waits one second, then stops the network and asks Global to reload the game, so the reload
    /// begins with the connection already closed.
    /// </summary>
    private IEnumerator waitMainThreadDesroyObject()
    {
        yield return new WaitForSeconds(1);
        NetMgr.GetSingletonPtr().StopNet();
        Global.Instance.ReloadGame();
    }

    /// <summary>
    /// Ends the resume window begun in OnApplicationPause: after 1.5 seconds it lets new fish
    /// through again and force-closes the loading view if either the middle scene or the game scene
    /// exists.
    /// </summary>
    private IEnumerator waitBackFromBackstage()
    {
        yield return new WaitForSeconds(1.5f);
        waitBackStage = false;

        // Both branches make the same call; the checks only make sure a scene that can show the
        // loading view is present.
        if (gameInfo.getInstance().MiddleScene != null)
        {
            LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
        }
        else if (gameInfo.getInstance().GameScene != null)
        {
            LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
        }
    }

    /// <summary>
    /// Dispatches one received message by its type. Each branch reads its payload from fixed keys
    /// of the table, and a branch that reaches the game scene or the in-game managers runs only
    /// while the state is OnGame. Branches for account, shop, mail, bank and exchange data pass
    /// payloads to gameInfo or to data-manager singletons, whatever the state.
    /// </summary>
    private void parseMessage(Hashtable table)
    {
        // The "type" entry must hold a MSGENTITY_TYPE value; each case then casts "obj" to the
        // class that matches that type.
        MSGENTITY_TYPE _type = (MSGENTITY_TYPE)table["type"];
        switch (_type)
        {
            case MSGENTITY_TYPE.MSGENTITY_TYPE_DEBUGINFO:

                break;

            //登陆服务器返回
            case MSGENTITY_TYPE.MSGENTITY_TYPE_LOGIN:

                // The fields read from login.user for the log line below are read before gameInfo
                // handles the login.
                MsgEntityLogin login = (MsgEntityLogin)table["obj"];
                Debug.Log("Login Callback");
                Debug.Log("Login Info ::: sex: " + login.user.sex + "  phoneNum: " + login.user.phonenum + "  avtorIndex" + login.user.imageindex
                    + "  isBind" + login.isBind + "  logintype" + login.logintype);
                mGameInfo.handleLogin(login);
                break;

            //进入渔场
            case MSGENTITY_TYPE.MSGENTITY_TYPE_INDESKOWN:

                MsgEntityInDeskOwn selfIndesk = (MsgEntityInDeskOwn)table["obj"];
                mGameInfo.handleSelfEnterDesk(selfIndesk);
                break;

            //渔场中有玩家退出
            case MSGENTITY_TYPE.MSGENTITY_TYPE_QUIT:

                // Only the seat number and user id are passed on, and only when in a game;
                // otherwise the message has no effect.
                MsgEntityQuit quit = (MsgEntityQuit)table["obj"];

                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    mGameInfo.GameScene.handleSomeoneQuit(quit.zuoweihao, quit.userid);
                }

                break;

            //渔场中有玩家进入
            case MSGENTITY_TYPE.MSGENTITY_TYPE_INDESKOTHER:

                MsgEntityInDeskOther someOneIndesk = (MsgEntityInDeskOther)table["obj"];

                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    // Wraps the raw user and desk data in userInfo and userGameInfo, and gives the
                    // desk data this player's own table id, since the newcomer sits at the same
                    // table.
                    mGameInfo.GameScene.handleSomeoneEnterDesk(new userInfo(someOneIndesk.user), new userGameInfo(someOneIndesk.userofdesk,
                        mGameInfo.UserGameInfo.TableId), someOneIndesk.user.userid);
                }

                break;

            //自己发炮的返回
            case MSGENTITY_TYPE.MSGENTITY_TYPE_FAPAO_OWN:

                MsgEntityFapaoOwn selfFapao = (MsgEntityFapaoOwn)table["obj"];

                // The difference must be taken before the stored count is overwritten; with 1000
                // stored and 950 received, -50 goes to the scene.
                long ownDeltaCoin = selfFapao.jinbishu - mGameInfo.UserSelf.CoinCount;
                // The stored coin count is updated in every state; only the scene refresh is
                // limited to OnGame.
                mGameInfo.UserSelf.CoinCount = selfFapao.jinbishu;

                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    mGameInfo.GameScene.updateUserInfo(mGameInfo.UserGameInfo.DeskIndex,
                        gameConfig.userInfoChangeType.CoinChanged, ownDeltaCoin);
                }

                break;

            //其他玩家发炮返回
            case MSGENTITY_TYPE.MSGENTITY_TYPE_FAPAO_OTHER:

                MsgEntityFapaoOther otherFapao = (MsgEntityFapaoOther)table["obj"];

                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    // For other players the server's coin value is passed to the scene as
                    // received, and gun value is then updated by a second call for the same seat.
                    mGameInfo.GameScene.updateUserInfo(otherFapao.zuoweihao, gameConfig.userInfoChangeType.CoinChanged, otherFapao.jinbishu);
                    mGameInfo.GameScene.updateUserInfo(otherFapao.zuoweihao, gameConfig.userInfoChangeType.GunValueChanged, otherFapao.paovalue);

                    // The bullet for another player's shot is created from the same message after
                    // their seat display has been updated.
                    MonoSingleton<bulletManager>.Instance.handleSomeoneFire(otherFapao);
                }

                break;

            //普通鱼
            case MSGENTITY_TYPE.MSGENTITY_TYPE_NEWFISH:

                MsgEntityNewFish newFish = (MsgEntityNewFish)table["obj"];

                // A new fish is spawned only when all four hold: the app is not in its post-resume
                // wait, a game is running, the current mode is not Tide, and a payment is not in
                // progress.
                if (!waitBackStage && mGameInfo.CurrentState == gameConfig.GameState.OnGame && mGameInfo.CurrentModel != gameConfig.GameModel.Tide
                    && !mGameInfo.IsInPaying)
                {
                    MonoSingleton<fishManager>.Instance.handleNewFish(newFish);
                }

                break;

            //自己死鱼的返回
            case MSGENTITY_TYPE.MSGENTITY_TYPE_FISHDEAD_OWN:

                MsgEntityFishDeadOwn ownFishDead = (MsgEntityFishDeadOwn)table["obj"];
                // The server's coin total replaces the local one before the game checks, so the
                // value is right even if the player has already left the game.
                mGameInfo.UserSelf.CoinCount = ownFishDead.jinbishu;

                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    // Own kills run three steps with this player's seat: gameInfo handles the
                    // reward, animationManager plays the death effects with a final flag of true,
                    // and fishManager removes the fish, also with true.
                    mGameInfo.handleBingo(ownFishDead.fishes, ownFishDead.addjinbi, mGameInfo.UserGameInfo.DeskIndex);

                    animationManager.getInstance().handleFishDead(mGameInfo.UserGameInfo.DeskIndex, ownFishDead.fishdeadnum, ownFishDead.fishes, ownFishDead.paovalue,
                        ownFishDead.zhadanfishdeadnum, ownFishDead.zhadanfishes, ownFishDead.addzuanshi, ownFishDead.addjinbi, ownFishDead.daojushu, true);

                    // The bomb-killed fish (zhadanfishes, with their count) are passed along with
                    // the directly killed ones so both sets are removed.
                    MonoSingleton<fishManager>.Instance.handleFishDead(ownFishDead.fishes, ownFishDead.fishdeadnum, ownFishDead.zhadanfishes, ownFishDead.zhadanfishdeadnum,
                        true);
                }

                break;

            //其他玩家死鱼的返回
            case MSGENTITY_TYPE.MSGENTITY_TYPE_FISHDEAD_OTHER:

                MsgEntityFishDeadOther otherFishDead = (MsgEntityFishDeadOther)table["obj"];

                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    mGameInfo.GameScene.updateUserInfo(otherFishDead.zuoweihao, gameConfig.userInfoChangeType.CoinChanged, otherFishDead.jinbishu);
                    mGameInfo.handleBingo(otherFishDead.fishes, otherFishDead.addjinbi, otherFishDead.zuoweihao);

                    animationManager.getInstance().handleFishDead(otherFishDead.zuoweihao, otherFishDead.fishdeadnum, otherFishDead.fishes, otherFishDead.paovalue,
                        otherFishDead.zhadanfishdeadnum, otherFishDead.zhadanfishes, otherFishDead.addzuanshi, otherFishDead.addjinbi, otherFishDead.daojushu, false);

                    MonoSingleton<fishManager>.Instance.handleFishDead(otherFishDead.fishes, otherFishDead.fishdeadnum,
                        otherFishDead.zhadanfishes, otherFishDead.zhadanfishdeadnum, false);
                }

                break;

            //网络状态变化，用于断网检测
            case MSGENTITY_TYPE.MSGENTITY_TYPE_CONNECT:

                MsgEntityConnect conInfo = (MsgEntityConnect)table["obj"];
                // A null tips string is replaced by an empty string, so NetStateHandle always
                // receives a string.
                if (conInfo.tips != null)
                {
                    Singleton<NetStateHandle>.Instance.handleNet(conInfo.result, conInfo.tips);
                }
                else
                {
                    Singleton<NetStateHandle>.Instance.handleNet(conInfo.result, string.Empty);
                }

                break;

            //金币,钻石等数据修改反馈
            case MSGENTITY_TYPE.MSGENTITY_TYPE_USERDATA_OWN:

                MsgEntityUserData userdatareq = (MsgEntityUserData)table["obj"];
                // The numeric type from the server is read as a userInfoChangeType, and param1 and
                // param2 mean different things for each change.
                gameConfig.userInfoChangeType type = (gameConfig.userInfoChangeType)userdatareq.type;
                switch (type)
                {
                    case gameConfig.userInfoChangeType.CoinChanged:

                        // Same before/after difference as for firing: 500 stored and 800 received
                        // sends +300 to the game scene; outside a game, the personal info panel is
                        // refreshed when the middle scene exists.
                        long deltaCoin = userdatareq.param1 - mGameInfo.UserSelf.CoinCount;
                        mGameInfo.UserSelf.CoinCount = userdatareq.param1;
                        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                        {
                            mGameInfo.GameScene.updateUserInfo(mGameInfo.UserGameInfo.DeskIndex,
                                gameConfig.userInfoChangeType.CoinChanged, deltaCoin);
                        }
                        else if (mGameInfo.MiddleScene != null)
                        {
                            PersonalInfoUI.Instance.updateInfo();
                        }

                        break;
                    case gameConfig.userInfoChangeType.DiamondChanged:

                        // Diamonds are stored as int, so param1 is narrowed here and no view is
                        // refreshed.
                        mGameInfo.UserSelf.DiamondCount = (int)userdatareq.param1;
                        break;

                    case gameConfig.userInfoChangeType.LevelChanged:

                        // Level is narrowed to a byte both for storage and for the scene update.
                        mGameInfo.UserSelf.Level = (byte)userdatareq.param1;
                        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                        {
                            mGameInfo.GameScene.updateUserInfo(mGameInfo.UserGameInfo.DeskIndex, type, (byte)userdatareq.param1);
                        }
                        break;

                    case gameConfig.userInfoChangeType.ExperinenceChanged:

                        // param1 is the current experience and param2 the next target; both are
                        // stored and, in a game, sent to the scene together as a two-item object
                        // array.
                        mGameInfo.UserSelf.CurrentExperience = (int)userdatareq.param1;
                        mGameInfo.UserSelf.NextTargetExperience = userdatareq.param2;
                        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                        {
                            mGameInfo.GameScene.updateUserInfo(mGameInfo.UserGameInfo.DeskIndex, type,
                                new object[] { (int)userdatareq.param1, userdatareq.param2 });
                        }
                        break;

                    case gameConfig.userInfoChangeType.DoubleExpPropChanged:
                    case gameConfig.userInfoChangeType.DoubleCoinPropChanged:
                    case gameConfig.userInfoChangeType.LockPropChanged:
                    case gameConfig.userInfoChangeType.ViolentPropChanged:


                        // The four prop change types share one branch: subtracting 4 from the enum
                        // value gives the slot in PropAmount, so an enum value of 6 writes to slot
                        // 2, and param1 is the new amount.
                        mGameInfo.UserSelf.PropAmount[(int)type - 4] = (int)userdatareq.param1;

                        // The prop display in the game is refreshed only when param2 is 1 and a
                        // game is running; otherwise only the stored amount changes.
                        if (userdatareq.param2 == 1 && mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                        {
                            mGameInfo.GameScene.updatePropAmount((byte)((int)type - 4));
                        }

                        break;

                    case gameConfig.userInfoChangeType.VipLevelChanged:

                        mGameInfo.UserSelf.VipLevel = (int)userdatareq.param1;
                        if (mGameInfo.MiddleScene != null)
                        {
                            PersonalInfoUI.Instance.updateInfo();
                        }

                        break;
                    case gameConfig.userInfoChangeType.PearlNumChange:
                        // After storing the pearl count, the exchange data manager is told so it
                        // can react to the new value.
                        mGameInfo.UserSelf.PearlNum = userdatareq.param1;
                        Singleton<ExchangeDataMgr>.Instance.onSynPearlNumChange();
                        break;
                    case gameConfig.userInfoChangeType.TideStart:

                        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                        {
                            // In a game, param1 is narrowed to a byte and passed with param2 to
                            // start the tide; TideEnd below has no parameters.
                            MonoSingleton<tideFishManager>.Instance.handleTideStart((byte)userdatareq.param1, userdatareq.param2);
                        }

                        break;

                    case gameConfig.userInfoChangeType.TideEnd:

                        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                        {
                            MonoSingleton<tideFishManager>.Instance.handleTideEnd();
                        }

                        break;

                    default:
                        break;
                        
                }

                break;

            //其他玩家数据修改反馈
            case MSGENTITY_TYPE.MSGENTITY_TYPE_USERDATA_OTHER:

                // Changes for other players only update the view of their seat in the game scene;
                // no local state is stored for them.
                MsgEntityUserDataOther otherUserdatareq = (MsgEntityUserDataOther)table["obj"];
                gameConfig.userInfoChangeType ctype = (gameConfig.userInfoChangeType)otherUserdatareq.type;
                switch (ctype)
                {
                    case gameConfig.userInfoChangeType.CoinChanged:

                        // Coin uses param1 as received, diamonds as int and level as byte,
                        // matching the types used for this player's own updates.
                        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                        {
                            mGameInfo.GameScene.updateUserInfo(otherUserdatareq.zuoweihao, ctype, otherUserdatareq.param1);
                        }

                        break;
                    case gameConfig.userInfoChangeType.DiamondChanged:

                        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                        {
                            mGameInfo.GameScene.updateUserInfo(otherUserdatareq.zuoweihao, ctype, (int)otherUserdatareq.param1);
                        }

                        break;

                    case gameConfig.userInfoChangeType.LevelChanged:

                        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                        {
                            mGameInfo.GameScene.updateUserInfo(otherUserdatareq.zuoweihao, ctype, (byte)otherUserdatareq.param1);
                        }

                        break;

                    case gameConfig.userInfoChangeType.ExperinenceChanged:

                        if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                        {
                            mGameInfo.GameScene.updateUserInfo(otherUserdatareq.zuoweihao, gameConfig.userInfoChangeType.ExperinenceChanged,
                                new object[] { (int)otherUserdatareq.param1, otherUserdatareq.param2 });
                        }

                        break;


                    default:
                        break;
                }

                break;

            //炮台成就信息反馈
            case MSGENTITY_TYPE.MSGENTITY_TYPE_ACHIEVEMENT:

                break;

            //购买物品返回
            case MSGENTITY_TYPE.MSGENTITY_TYPE_PAYCOMMODITY:

                // Purchase, weapon force, award, avatar, personal info and gold results are handed
                // to gameInfo without a state check; gameInfo decides what to do with them.
                MsgEntityPayCommodity obj = (MsgEntityPayCommodity)table["obj"];
                mGameInfo.handlePurchase(obj);
                break;

            //武器属性变化 
            case MSGENTITY_TYPE.MSGENTITY_TYPE_WEAPONFORCE:

                MsgEntityWeaponforce weaponatt = (MsgEntityWeaponforce)table["obj"];
                mGameInfo.handleWeaponAttributeChanged(weaponatt);
                break;

            //其他玩家武器切换
            case MSGENTITY_TYPE.MSGENTITY_TYPE_SWITCHWEAPONOTHER:

                MsgEntitySwitchWeaponOther switchWeapon = (MsgEntitySwitchWeaponOther)table["obj"];

                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    // Switches the displayed gun of the seat named in the message.
                    MonoSingleton<bulletManager>.Instance.setBattery(switchWeapon.zuoweihao, switchWeapon.weapontype);
                }

                break;

            //领取奖励的数据包
            case MSGENTITY_TYPE.MSGENTITY_TYPE_GETAWARD:

                MsgEntityGetaward awardInfo = (MsgEntityGetaward)table["obj"];
                mGameInfo.handleGetAward(awardInfo.award);

                break;

            //领取奖励反馈的数据包
            case MSGENTITY_TYPE.MSGENTITY_TYPE_GETAWARDOK:

                MsgEntityGetawardOK awardOKInfo = (MsgEntityGetawardOK)table["obj"];
                mGameInfo.handleGetAwardOk(awardOKInfo.award);

                break;

            //锁定鱼
            case MSGENTITY_TYPE.MSGENTITY_TYPE_LockFish:
                MsgEntityLockFish lockfish = (MsgEntityLockFish)table["obj"];

                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    // Lock changes are passed to both the bullet and the fish managers with the
                    // same seat, fish id and type, so guns and fish agree on the target.
                    MonoSingleton<bulletManager>.Instance.handleLockFish(lockfish.zuoweihao, lockfish.fishid, lockfish.type);
                    MonoSingleton<fishManager>.Instance.hanleLockFish(lockfish.zuoweihao, lockfish.fishid, lockfish.type);
                }

                break;

            //使用道具
            case MSGENTITY_TYPE.MSGENTITY_TYPE_PAYDAOJU:

                MsgEntityPaydaoju prop = (MsgEntityPaydaoju)table["obj"];

                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    mGameInfo.GameScene.useProp((byte)prop.type);
                }

                break;

            //聊天
            case MSGENTITY_TYPE.MSGENTITY_TYPE_CHATINFO:

                MsgEntityChatinfo chat = (MsgEntityChatinfo)table["obj"];
                // Chat is not limited to OnGame; the seat number is narrowed to a byte for the
                // chat dialog.
                ChatDialog.Instance.updateChatInfo((byte)chat.zuoweihao, chat.chatinfo, chat.chattime);

                break;

            //禁言
            case MSGENTITY_TYPE.MSGENTITY_TYPE_ForbitChat:

                // Only the flag on gameInfo changes; the cancel case below sets it back.
                mGameInfo.CanSpeak = false;
                break;

            //解除禁言
            case MSGENTITY_TYPE.MSGENTITY_TYPE_CancelForbitChat:

                mGameInfo.CanSpeak = true;
                break;

           //活动公告
            case MSGENTITY_TYPE.MSGENTITY_TYPE_logingonggao:
                MsgEntitylogingonggao logingongg = (MsgEntitylogingonggao)table["obj"];
                mGameInfo.handleActivitys(logingongg);
                break;
            //临时公告
            case MSGENTITY_TYPE.MSGENTITY_TYPE_tempgonggao:
                MsgEntityothergonggao otherGg = (MsgEntityothergonggao)table["obj"];

                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    mGameInfo.GameScene.addNotice(otherGg.gonggaoinfo);
                }

                break;

            //网络异常
            case MSGENTITY_TYPE.MSGENTITY_TYPE_EXCEPTION:
                MsgEntityException ex = (MsgEntityException)table["obj"];

                // The numeric code is read as a LOCAL_ERROR_CODE and handled by NetStateHandle
                // first.
                Singleton<NetStateHandle>.Instance.handleException((LOCAL_ERROR_CODE)ex.type);

                // For these two codes the loading view of type em_Type_IosBuy is also closed.
                if (ex.type == (int)LOCAL_ERROR_CODE.EC_NoUser || ex.type == (int)LOCAL_ERROR_CODE.EC_Paymoney_DataError)
                {
                    LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_IosBuy);
                }

                Debug.Log("*******GOT EXCEPTION : " + ex.type + " with msg : " + ex.key);
                break;

            //修改头像
            case MSGENTITY_TYPE.MSGENTITY_TYPE_ModifyImageindex:

                MsgEntityModifyImageindex changeAvator = (MsgEntityModifyImageindex)table["obj"];
                mGameInfo.handleModifyImageindex(changeAvator.imageindex);
                break;


            //修改个人信息
            case MSGENTITY_TYPE.MSGENTITY_TYPE_ModifyPersonalInfo:

                MsgEntityModifyPersonalInfo modifyInfo = (MsgEntityModifyPersonalInfo)table["obj"];
                Debug.Log("Uew Info :: nickName : " + modifyInfo.nickname + "  sex:" + modifyInfo.sex + " phone:" + modifyInfo.phonenum);
                mGameInfo.handleModifyPersonalInfo(modifyInfo.nickname, modifyInfo.sex, modifyInfo.phonenum);
                break;

            //查询金币
            case MSGENTITY_TYPE.MSGENTITY_TYPE_QueryGold:

                MsgEntityGold goldInfo = (MsgEntityGold)table["obj"];
                mGameInfo.handleQueryGold(goldInfo.goldnum);
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_FetchGold:

                MsgEntityGold goldInfoA = (MsgEntityGold)table["obj"];
                mGameInfo.handleFetchGold(goldInfoA.goldnum);
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_DepositGold:

                MsgEntityGold goldInfoB = (MsgEntityGold)table["obj"];
                mGameInfo.handleDepositGold(goldInfoB.goldnum);
                break;

            //电话绑定成功
            case MSGENTITY_TYPE.MSGENTITY_TYPE_BindNORDETIA_OK:

                MsgEntityBindNORDETIA bindInfo = (MsgEntityBindNORDETIA)table["obj"];
                mGameInfo.handleBindJJHOK(bindInfo.phonenum, bindInfo.jjhgameid);
                break;

            //进入游戏时，如果是自动登陆方式，但是返回失败
            case MSGENTITY_TYPE.MSGENTITY_TYPE_AutoLoginFaild:

                Debug.Log("NOT AUTO LOGIN");

                mGameInfo.handleNotAutoLogin();
                break;

            //充值平台列表返回
            case MSGENTITY_TYPE.MSGENTITY_TYPE_PlatGoods:

                MsgEntityPlatGoods platgoods = (MsgEntityPlatGoods)table["obj"];
                mGameInfo.platgoods = platgoods.platgoods;
                break;

            //充值结果
            case MSGENTITY_TYPE.MSGENTITY_TYPE_PaymoneyOK:

                MsgEntityPaymoneyOK payResult = (MsgEntityPaymoneyOK)table["obj"];
                // The "ext" entry, read as a string, is passed with the result and goods id to the
                // shop manager, and the loading view is then force-closed.
                string ext = (string)table["ext"];

                // The loading view is closed after the shop manager has been told the result.
                Singleton<ShopDataMgr>.Instance.SynPayFinished(payResult.result, payResult.iGoodID, ext);
                LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Force);
                break;

            //在线奖励领取
            case MSGENTITY_TYPE.MSGENTITY_TYPE_OnlineAward:

                MsgEntityOnlineAward awardOnline = (MsgEntityOnlineAward)table["obj"];
                mGameInfo.handleOnlineAward(awardOnline);

                break;

            //订单确认
            case MSGENTITY_TYPE.MSGENTITY_TYPE_DealCpOrderid:

                MsgEntityDealCpOrderid orderResult = (MsgEntityDealCpOrderid)table["obj"];
                mGameInfo.handleConfirmedOrders(orderResult.strCpOrderids);
                break;

            //支付统计
            case MSGENTITY_TYPE.MSGENTITY_TYPE_PayInfo:


                MsgEntityPayInfo payinfo = (MsgEntityPayInfo)table["obj"];
                string json = (string)table["ext"];
                mGameInfo.handlePayInfo(payinfo, json);

                break;

            //魅力值查询
            case MSGENTITY_TYPE.MSGENTITY_TYPE_QueryCharmValue:

                MsgEntityCharmValue charmValue = (MsgEntityCharmValue)table["obj"];
                mGameInfo.handleQueryCharm(charmValue);
                break;

            //魅力值兑换
            case MSGENTITY_TYPE.MSGENTITY_TYPE_ExchangeCharmValue:

                MsgEntityCharmValue charmChange = (MsgEntityCharmValue)table["obj"];
                mGameInfo.handleExchangeCharm(charmChange);
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_IosPayRtn:

                MsgEntityIosPayRtn currentIOSPayRtn = (MsgEntityIosPayRtn)table["obj"];
                mGameInfo.handleIosPayRtn(currentIOSPayRtn);
                LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_IosBuy);
                break;

            case MSGENTITY_TYPE.MSGENTITY_CLIENT_SynExchangeRealData:
                // The exchange, turntable and guide branches use "as" and skip the call when "obj"
                // is null or not of the expected type.
                NetExchgInfoVO[] arrRealItemDatas = table["obj"] as NetExchgInfoVO[];
                if (arrRealItemDatas != null)
                {
                    Singleton<ExchangeDataMgr>.Instance.OnSynRealData(arrRealItemDatas);
                }
                break;


            case MSGENTITY_TYPE.MSGENTITY_CLIENT_SynExchangeVirtualData:
                NetExchgInfoVO[] arrVirtaulItemDatas = table["obj"] as NetExchgInfoVO[];
                if (arrVirtaulItemDatas != null)
                {
                    Singleton<ExchangeDataMgr>.Instance.OnSynVirtualData(arrVirtaulItemDatas);
                }
                break;


            case MSGENTITY_TYPE.MSGENTITY_CLIENT_NetExchgDealVO:
                NetExchgDealVO[] arrExchangeRecords = table["obj"] as NetExchgDealVO[];
                if (arrExchangeRecords != null)
                {
                    Singleton<ExchangeDataMgr>.Instance.OnSynRecordData(arrExchangeRecords);
                }
                break;


            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynExchangeCallback:
                SynPearlExchangeCallback exchgCallback = table["obj"] as SynPearlExchangeCallback;
                if (exchgCallback != null)
                {
                    Singleton<ExchangeDataMgr>.Instance.OnExchangeGoodSuccess(exchgCallback);
                }
                break;


            case MSGENTITY_TYPE.MSGENTITY_TYPE_Rank:
                // The rank type comes from the separate "index" entry and the list from "obj".
                int index = (int)table["index"];
                NetRankVO[] arrRankInfo = table["obj"] as NetRankVO[];
                if (arrRankInfo != null)
                {
                    // The index is turned into text and parsed back as RankTypeE; with index 2,
                    // Enum.Parse reads "2" and gives the RankTypeE whose value is 2.
                    Singleton<RankDataMgr>.Instance.OnRankInfoData((RankTypeE)Enum.Parse(typeof(RankTypeE), index.ToString()), arrRankInfo);
                }
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_SelectID:

                //普通转盘抽奖
                MsgEntityTurntable turntableResult = table["obj"] as MsgEntityTurntable;
                // Single turntable results go to OnSelectItem; the whole-list result in the next
                // case goes to OnAllItem.
                if (turntableResult != null)
                {
                    TurntableUI.Instance.OnSelectItem(turntableResult);
                }
                break;


            case MSGENTITY_TYPE.MSGENTITY_TYPE_SelectAllID:
                MsgEntityTurntableAll turntableAllResult = table["obj"] as MsgEntityTurntableAll;
                if (turntableAllResult != null)
                {
                    TurntableUI.Instance.OnAllItem(turntableAllResult);
                }
                break;



            case MSGENTITY_TYPE.MSGENTITY_TYPE_VerInfo:

                // The version numbers and UI tags come from their own keys; the Android version is
                // checked by gameInfo and both UI tags are stored on Global.
                int android_version = (int)table["aVer"];
                int ios_version = (int)table["iVer"];
                int iosDefault = (int)table["iUiTag"];
                int androidDefault = (int)table["aUiTag"];
                mGameInfo.checkVersion(android_version);
                Global.Instance.IOSUITAG = iosDefault;
                Global.Instance.ANDROIDUITAG = androidDefault;
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynGetSMS:
                int result = (int)table["result"];
                Panel_Register.Instance.SynGetSMSCallback(result);
                break;

            //爆弹获得奖励
            case MSGENTITY_TYPE.MSGENTITY_TYPE_BombGetCoin:
                MsgEntityBombGetCoin bombAward = table["obj"] as MsgEntityBombGetCoin;
                // Bomb rewards use the same difference as firing: 2000 stored and 2600 received
                // shows the reward dialog and sends +600 to the game scene.
                long deltaCoinBomb = bombAward.coinCount - mGameInfo.UserSelf.CoinCount;
                mGameInfo.UserSelf.CoinCount = bombAward.coinCount;
                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    BombRewardUI.Instance.RefreshDlg(bombAward.itemId, bombAward.addCoin);
                    mGameInfo.GameScene.updateUserInfo(mGameInfo.UserGameInfo.DeskIndex,
                        gameConfig.userInfoChangeType.CoinChanged, deltaCoinBomb);
                }

                break;

            //收到邮件
            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynMailData:
                // The mail array from "obj" is passed to the mail manager as it is.
                NetMsgVO[] recvMailData = table["obj"] as NetMsgVO[];
                Singleton<MailDataMgr>.Instance.SynMailData(recvMailData);
                break;


            //邮件附件领取回调
            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynGetMailAttachment:
                // The attachment result, mail id and mail state arrive as separate int entries
                // rather than in "obj".
                int resultCode = (int)table["result"];
                int mailId = (int)table["id"];
                int mailState = (int)table["state"];
                Singleton<MailDataMgr>.Instance.SynGetMailAttachment(resultCode, mailId, mailState);
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynItemFreeGive:
                int itemCode = (int)table["result"];
                int itemLevel = (int)table["level"];
                Singleton<ItemDataMgr>.Instance.SynFreeGiveCallback(itemCode,  itemLevel);
                break;
            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynSellItem:
                int sellItemCode = (int)table["result"];
                Singleton<ItemDataMgr>.Instance.SynSellCallback(sellItemCode);
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynUseInfoByMailID:
                int mailID = (int)table["mailid"];
                int nordetiaID = (int)table["jjhid"];
                string nickname = (string)table["nick"];
                Singleton<ItemDataMgr>.Instance.SynQueryUserInfoByMailID(mailID, nordetiaID, nickname);
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynAddItem:
                // Item ids and their amounts come in two parallel arrays and are passed together.
                int[] itemIds = (int[])table["items"];
                int[] itemNums = (int[])table["nums"];
                Singleton<ItemDataMgr>.Instance.SynAddItem(itemIds, itemNums);
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_ShopBuyTest:
                int resultCodeTest = (int)table["result"];
                int goodIDTest = (int)table["ShopGoodID"];
                int channelIDTest = (int)table["ChanneID"];
                string tstrCpOrderidTest = (string)table["ext"];
                Singleton<ShopDataMgr>.Instance.SynShopBuyMaxTest(resultCodeTest, goodIDTest, channelIDTest, tstrCpOrderidTest);
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_BankType:
                // The bank result and message are read at once; they reach FortuneCenterUI only
                // while the middle scene exists.
                MsgEntityBankType msgBank = table["obj"] as MsgEntityBankType;
                int resultBank = msgBank.result;
                string msgStr = msgBank.msg;
                if (gameInfo.getInstance().MiddleScene != null)
                {
                    FortuneCenterUI.Instance.HandleBankState(resultBank, msgStr);
                }
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynShopLayout:

                int ShopID = (int)table["ShopID"];
                int ShopVer = (int)table["ShopVer"];
                // The shop id and version come from their own keys and the tag list from "obj";
                // the goods case below also adds a tag number.
                NetShopTagVO[] arrShopTags = table["obj"] as NetShopTagVO[];
                Singleton<ShopDataMgr>.Instance.SynShopLayout(ShopID, ShopVer, arrShopTags);
                break;


            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynShopGoodsData:

                int goodShopID = (int)table["ShopID"];
                int goodShopVer = (int)table["ShopVer"];
                int goodShopTag = (int)table["ShopTag"];
                NetGoodsVO[] arrShopGoods = table["obj"] as NetGoodsVO[];
                Singleton<ShopDataMgr>.Instance.SynGoodsData(goodShopID, goodShopVer, goodShopTag, arrShopGoods);
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_Bomb_Other:
                // Another player's bullet bomb is created only during a game.
                MsgEntityBombOther bombInfo = table["obj"] as MsgEntityBombOther;
                if (mGameInfo.CurrentState == gameConfig.GameState.OnGame)
                {
                    MonoSingleton<bulletManager>.Instance.createSomeoneBulletBomb(bombInfo);
                }
                break;


            case MSGENTITY_TYPE.MSGENTITY_TYPE_guidstate:

                MsgEntityGuideState msgGuideState = table["obj"] as MsgEntityGuideState;
                if (msgGuideState != null)
                {
                    MonoSingleton<GuideScene>.Instance.HandleChangeGuideState(msgGuideState);
                }
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_SetBankPwd:

                MsgEntitySetBankPwd msgSetBankPwd = table["obj"] as MsgEntitySetBankPwd;
                int resultBankPwd = msgSetBankPwd.result;
                if (gameInfo.getInstance().MiddleScene != null)
                {
                    FortuneCenterUI.Instance.HandleSetBankPwd(resultBankPwd);
                }
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_SynRedeemCode:

                int redeemResult = (int)table["redeemResult"];
                if (mGameInfo.CurrentState == gameConfig.GameState.OnMiddleUI)
                {
                    Panel_RedeemCode.Instance.SynRedeemCodeCallback(redeemResult);
                }

                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_SceneState:

                // The scene state array is passed to Global by reference.
                int[] arrSceneState = (int[])table["SceneState"];
                Global.Instance.SetSceneState(ref arrSceneState);
                break;

            case MSGENTITY_TYPE.MSGENTITY_TYPE_ActSceneOverTime:

                // The first array item is a scene index; the notice is shown only if the player is
                // in a game in that same scene.
                int[] arrActOverTime = (int[])table["ActSceneTimes"];
                if (gameInfo.getInstance().CurrentState == gameConfig.GameState.OnGame &&
                    gameInfo.getInstance().CurrentSceneIndex == arrActOverTime[0])
                {
                    // The second array item is the remaining time: with [3, 60] while in scene 3,
                    // the string 10100 from the string table is formatted with 60 and shown as a
                    // tip.
                    int remainTime = arrActOverTime[1];
                    // A remaining time of zero or less shows string 10101 with the actSceneExit
                    // tip type instead.
                    if (remainTime > 0)
                    {
                        TipDialogUI.Instance.ShowTips(NetTipTypeE.tip, string.Format(Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(10100), remainTime), false, false);
                    }
                    else
                    {
                        TipDialogUI.Instance.ShowTips(NetTipTypeE.actSceneExit, Singleton<CSVLoadMgr>.Instance.m_stringCSV.GetString(10101), false, false);
                    }
                }
                break;

            default:
                // Types with no case here are logged by name and otherwise ignored.
                Debug.Log("unKnownMessgae:::" + _type);
                break;
        }
    }

    /// <summary>
    /// Has only a default branch, so every value logs the same message.
    /// </summary>
    private void handleException(gameConfig.Excepion type)
    {
        switch(type)
        {
            default:
                Debug.Log("unknow Exception");
                break;
        }
        
    }

    //获取设备唯一标识符
    public string getUDID()
    {
        // Unity's device identifier; Start passes it to StartNet as the first argument.
        string udid = SystemInfo.deviceUniqueIdentifier;
        
        return udid;

    }

}
