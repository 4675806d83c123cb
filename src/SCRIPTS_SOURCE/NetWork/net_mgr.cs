/*
 * NetMgr is the client's gateway to the game server. StartNet builds a fresh MessageControl queue
 * and a GFSocket bound to it. Each send method packs its request as a short key string plus an
 * object array and hands both to GFSocket._sendMsg, while GetOneNetRecvData reads decoded replies
 * from that queue into a Hashtable. StartNet must run first: before it, every send and read
 * returns false, and StopNet and SetInBackstage do nothing. The static G_NetMngr holds the shared
 * instance, which either GetSingletonPtr or the first StartNet call sets. Login, registration,
 * binding, bank and charm-exchange passwords are replaced by their MD5 digest before they go into
 * the parameter array.
 */
using System;
using MessageControlSpace;
using sg.gf.mina.Entity;

namespace MileZa.Net
{
    public class NetMgr
    {
        /// <summary>
        /// Only StartNet creates this; StopNet closes it but leaves the reference in place.
        /// </summary>
        private GFSocket MyGFSocket;
        /// <summary>
        /// Receive queue handed to MyGFSocket at construction; StartNet replaces the two together
        /// on every call.
        /// </summary>
        private MessageControl MyMessageControl;

        /// <summary>
        /// Public, so more than one instance can be built; only the one that GetSingletonPtr
        /// creates or that StartNet registers first is stored in G_NetMngr.
        /// </summary>
        public NetMgr()
        {
        }

        /// <summary>
        /// Shared instance, set by whichever runs first: GetSingletonPtr or StartNet.
        /// </summary>
        static NetMgr G_NetMngr = null;

        // 获取网络管理器
        public static NetMgr GetSingletonPtr()
        {
            // Lazy creation: the first call builds a NetMgr with no socket, so its sends return
            // false until StartNet is called on it.
            if (G_NetMngr == null)
            {
                G_NetMngr = new NetMgr();
            }
            return G_NetMngr;
        }

        //启动网络
        public void StartNet(string strMachineUUID = "", string ip = "", int port = 0)
        {
            // Registers this instance only if no shared one exists yet; a later StartNet on a
            // different instance leaves G_NetMngr pointing at the first.
            if (G_NetMngr == null)
            {
                G_NetMngr = this;
            }
            // On a restart, SocketClose is called on the old socket before the reference to it is
            // overwritten.
            if (MyGFSocket != null)
            {
                MyGFSocket.SocketClose();
            }

            // A new queue is made on every start, so replies still waiting in the old queue can no
            // longer be reached through GetOneNetRecvData.
            MyMessageControl = new MessageControl();
            // The socket gets this manager, the new queue and the start-up arguments; the defaults
            // (empty strings and port 0) are passed on unchanged.
            MyGFSocket = new GFSocket(this, MyMessageControl, strMachineUUID, ip, port);
        }

        //停止网络
        public void StopNet()
        {
            if (MyGFSocket == null)
            {
                return;
            }
            // This only closes the socket; MyGFSocket stays non-null, so later sends still reach
            // _sendMsg, and GetNetConnect returns whatever GetSocketStartFlag reports afterwards.
            MyGFSocket.SocketClose();
        }

        //获取网络连接状态
        public bool GetNetConnect()
        {
            // False before StartNet; after that, the socket's own start flag decides the result.
            if (MyGFSocket == null)
            {
                return false;
            }
            return MyGFSocket.GetSocketStartFlag();
        }

        //设置是否处于后台状态
        public void SetInBackstage(bool bIn)
        {
            // Ignored silently before StartNet, because no socket exists yet to pass the flag to.
            if (MyGFSocket == null)
            {
                return;
            }
            MyGFSocket.SetInBackstage(bIn);
        }

        /// <summary>
        /// Passes table by ref to MessageControl.ReadMessage and returns that call's result; it
        /// returns false without touching table when no queue has been created yet.
        /// </summary>
        public bool GetOneNetRecvData(ref System.Collections.Hashtable table)
        {
            if (MyMessageControl == null)
            {
                return false;
            }
            return MyMessageControl.ReadMessage(ref table);
        }

        //请求后台在线人数
        public bool SendGetOnlineUsernum()
        {
            // Every send method opens with this guard, so a call made before StartNet returns
            // false without building a parameter array.
            if (MyGFSocket == null)
            {
                return false;
            }

            // A request is a key string plus parameters in array order; an empty array means the
            // key carries no parameters.
            string key = "b0";
            object[] parameter = { };
            return MyGFSocket._sendMsg(key, parameter);
        }
        //请求自己的保险箱
        public bool SendOpenBank(int type)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "b1";
            object[] parameter = { type };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //管理员给玩家发道具
        public bool SendAwardUsers(int userid, MinaAwardGood awardgood)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "b2";
            // The array holds a reference to the caller's MinaAwardGood object itself, next to the
            // boxed userid.
            object[] parameter = { userid, awardgood };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //管理员管理玩家
        public bool SendManageruser(int userid, int managertype)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "b3";
            object[] parameter = { userid, managertype };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //管理员删除某个玩家的所有MAC地址
        public bool SendDeleteOnline(int type, string usermacdelete)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "b4";
            object[] parameter = { type, usermacdelete };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //管理员是否给玩家设置维护状态
        public bool SendIsUserOnline(int userid)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "b5";
            object[] parameter = { userid };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //管理员发布公告
        public bool SendGonggao(int type, string gonggaotext)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "b6";
            object[] parameter = { type, gonggaotext };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //退出登录
        public bool SendQuitLogin()
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c0";
            object[] parameter = { };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //登陆
        public bool SendLogin()
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c1";
            object[] parameter = { };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //进入房间
        public bool SendInDesk(byte gamescenetype, byte weapontype)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c2";
            // Boxing keeps the declared types, so both values go into the array as bytes, not
            // ints; the same holds for every byte, sbyte and long parameter in this class.
            object[] parameter = { gamescenetype, weapontype };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //发射炮台
        public bool SendFaPao(int zhuohao, byte zuoweihao, int nPaoValue, byte paodanshu, MinaPaoDan[] paodans, int lockfish)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c3";
            // paodans goes in as a single element, at whatever length the caller built it;
            // paodanshu is placed separately just before it.
            object[] parameter = { zhuohao, zuoweihao, nPaoValue, paodanshu, paodans, lockfish };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //击中鱼
        public bool SendFishDead(int zhuohao, byte zuoweihao, int nPaodanid, byte fishshu, MinaFish[] fishes, int jingyanbeishu, int maxnum, MinaFish[] zhandanfishes)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c4";
            // Both MinaFish arrays go in as single elements: fishes follows fishshu, and
            // zhandanfishes follows maxnum.
            object[] parameter = { zhuohao, zuoweihao, nPaodanid, fishshu, fishes, jingyanbeishu, maxnum, zhandanfishes };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //推出游戏场景
        public bool SendQuitGamescene(int zhuohao)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c5";
            object[] parameter = { zhuohao };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //领取领取
        public bool SendGetAward(MinaAward minaaward)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c6";
            object[] parameter = { minaaward };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //充值
        public bool SendPayCommodity(byte bigtype, byte smalltype)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c8";
            object[] parameter = { bigtype, smalltype };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //武器更改强化
        public bool SendWeaponforce(byte weapontype, sbyte forcelevel)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c9";
            // forcelevel is an sbyte here, so it is boxed as sbyte and can be negative, while
            // MsgEntityWeaponforce holds forcelevel as a byte.
            object[] parameter = { weapontype, forcelevel };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //切换武器
        public bool SendSwitchWeapon(int zhuohao, byte zuoweihao, byte weapontype)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c10";
            object[] parameter = { zhuohao, zuoweihao, weapontype };
            // zuoweihao is a byte here and in SendFaPao and SendFishDead, but an int in
            // SendLockFish, SendUseDaoju, SendPayDaoju, SendChat and SendInDeskOk, so the boxed
            // seat type depends on which request is sent.
            return MyGFSocket._sendMsg(key, parameter);
        }

        //发送取消锁定鱼
        public bool SendLockFish(int zhuohao, int zuoweihao, int fishid, int type)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c12";
            object[] parameter = { zhuohao, zuoweihao, fishid, type };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //使用道具
        public bool SendUseDaoju(int zhuohao, int zuoweihao, int type)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c13";
            object[] parameter = { zhuohao, zuoweihao, type };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //购买道具
        public bool SendPayDaoju(int zhuohao, int zuoweihao, int type)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c14";
            object[] parameter = { zhuohao, zuoweihao, type };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //发送聊天信息
        public bool SendChat(int zhuohao, int zuoweihao, string chatinfo)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c15";
            object[] parameter = { zhuohao, zuoweihao, chatinfo };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //发送SDK用户信息以供服务器验证
        public bool SendSDKLogin(string strToken, int iLogin)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c19";
            object[] parameter = { strToken, iLogin };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //发送客户端参数信息如MD5处理的渠道UID
        //srcType用于标记不同渠道充值
        public bool SendClientInfo(string uid, string srcType)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c20";
            object[] parameter = null;
            // A null srcType gives a one-element array holding only uid; an empty but non-null
            // srcType still gives two elements.
            if (srcType != null)
                parameter = new object[] { uid, srcType };
            else
                parameter = new object[] { uid };

            return MyGFSocket._sendMsg(key, parameter);
        }

        //发送金机会登录信息
        public bool SendNORDETIALogin(string jjhusername, string jjhuserpwd)
        {
            if (MyGFSocket == null)
            {
                return false;
            }
            // 客户端的密码修改成MD5的格式
            jjhuserpwd = DigestTools.GetMD5(jjhuserpwd);

            // Only the digest goes into the array, because the local parameter was overwritten
            // above; the caller's own string is unchanged.
            string key = "c21";
            object[] parameter = { jjhusername, jjhuserpwd };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //发送金机会注册登录信息
        public bool SendRegNORDETIALogin(string jjhusername, string jjhuserpwd, string phonenum)
        {
            if (MyGFSocket == null)
            {
                return false;
            }
            // 客户端的密码修改成MD5的格式
            jjhuserpwd = DigestTools.GetMD5(jjhuserpwd);

            string key = "c22";
            object[] parameter = { jjhusername, jjhuserpwd, phonenum };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //请求更改头像
        public bool SendModifyImageindex(int imageindex)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c23";
            object[] parameter = { imageindex };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //请求更改用户资料
        public bool SendModifyPersonalInfo(string nickname, int sex, string phonenum)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c24";
            object[] parameter = { nickname, sex, phonenum };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //请求绑定账号
        public bool SendBindNORDETIA(string jjhusername, string jjhuserpwd)
        {
            if (MyGFSocket == null)
            {
                return false;
            }
            // 客户端的密码修改成MD5的格式
            jjhuserpwd = DigestTools.GetMD5(jjhuserpwd);

            string key = "c25";
            object[] parameter = { jjhusername, jjhuserpwd };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //查询保险箱账户内金币数
        public bool SendQueryGold()
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c26";
            object[] parameter = { };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //请求设置保险箱密码
        public bool SendSetBankPwd(string bankPwd)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            // The key is set before the hash here, but that order does not matter, since the
            // digest replaces bankPwd before the array is built.
            string key = "c57";
            // 客户端的密码修改成MD5的格式
            bankPwd = DigestTools.GetMD5(bankPwd);
            object[] parameter = { bankPwd };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //取出保险箱内金币
        public bool SendFetchGold(long goldnum, string jjhuserpwd)
        {
            if (MyGFSocket == null)
            {
                return false;
            }
            // 客户端的密码修改成MD5的格式
            jjhuserpwd = DigestTools.GetMD5(jjhuserpwd);

            string key = "c27";
            // goldnum is a long, so it is boxed as Int64, followed by the hashed password.
            object[] parameter = { goldnum, jjhuserpwd };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //把金币存到保险箱
        public bool SendDepositGold(long goldnum)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c28";
            // A deposit sends only the amount, with no password, whereas SendFetchGold adds a
            // hashed one.
            object[] parameter = { goldnum };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //发送金机会和炫舞账号绑定信息 输入账号密码和手机号
        public bool SendRegBindNORDETIA(string jjhusername, string jjhuserpwd, string phonenum)
        {
            if (MyGFSocket == null)
            {
                return false;
            }
            // 客户端的密码修改成MD5的格式
            jjhuserpwd = DigestTools.GetMD5(jjhuserpwd);

            string key = "c29";
            object[] parameter = { jjhusername, jjhuserpwd, phonenum };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //发送请求GameServer信息
        public bool SendGetGameServerIP(string muuid, int iVer)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            // The only key in this class that begins with cs; it carries the machine id and a
            // version number.
            string key = "cs0";
            object[] parameter = { muuid, iVer };
            return MyGFSocket._sendMsg(key, parameter);
        }

        // 保存区域id
        // 加载房间结束后保存此信息以让服务器进行岸炮攻击的筛选
        public bool SendInDeskOk(int zhuohao, int zuoweihao)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c30";
            object[] parameter = { zhuohao, zuoweihao };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //获取在线奖励
        public bool SendGetOnlineAward()
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c32";
            object[] parameter = { };
            return MyGFSocket._sendMsg(key, parameter);
        }

        public bool SendGetPayInfo(int goodsType, int goodsId, int channelId, int payTypeId, string strExt = "")
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c35";
            object[] parameter = null;
            // A null or empty strExt gives four elements; any other value is added as a fifth.
            if (String.IsNullOrEmpty(strExt) == true)
            {
                parameter = new object[] { goodsType, goodsId, channelId, payTypeId };
            }
            else
            {
                parameter = new object[] { goodsType, goodsId, channelId, payTypeId, strExt };
            }
            return MyGFSocket._sendMsg(key, parameter);
        }

        //发送充值请求，获取魅力值
        public bool SendQueryCharmValue()
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c36";
            object[] parameter = { };
            return MyGFSocket._sendMsg(key, parameter);
        }

        //发送魅力值兑换请求
        public bool SendExchangeCharmValue(Int64 num, string jjhuserpwd)
        {
            if (MyGFSocket == null)
            {
                return false;
            }
            // 客户端的密码修改成MD5的格式
            jjhuserpwd = DigestTools.GetMD5(jjhuserpwd);

            string key = "c37";
            // num is an Int64, the same width as charmValue in MsgEntityCharmValue, and it
            // precedes the hashed password.
            object[] parameter = { num, jjhuserpwd };
            return MyGFSocket._sendMsg(key, parameter);
        }

        #region ios充值提供支付信息

        /// <summary>
        /// 请求ios充值消息
        /// </summary>
        /// <param name="iospayinfos">transactionIdentifier回执信息</param>
        /// <param name="isLogin">是否是登录发送回执</param>
        /// <returns></returns>
        public bool SendIosPayInfo(MinaIosPayInfo iospayinfos, byte isLogin = 0)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c38";
            // isLogin defaults to 0 and is boxed as a byte after the MinaIosPayInfo reference.
            object[] parameter = { iospayinfos, isLogin };

            return MyGFSocket._sendMsg(key, parameter);
        }

        #endregion

        #region 通用兑换中心
        /// <summary>
        /// 发起查询兑换配置活动请求
        /// </summary>
        /// <param name="emType">兑换类型</param>
        public bool SendQueryExchangCenterData(emExchangeType emType)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c39";
            // The cast stores the enum in the array as a byte value rather than as an
            // emExchangeType.
            object[] parameter = { (byte)emType };

            return MyGFSocket._sendMsg(key, parameter);
        }

        /// <summary>
        /// 发起兑换请求
        /// </summary>
        /// <param name="emType">兑换类型</param>
        /// <param name="iGoodID">兑换ID</param>
        /// <param name="strParam1">参数1(话费兑换就是手机号)</param>
        /// <param name="strParam2">参数2(参数1类型)</param>
        public bool SendExchangGood(emExchangeType emType, int iGoodID, string strParam1 = "", string strParam2 = "")
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c40";
            // strParam2 is hashed whenever it differs from string.Empty, so the default empty
            // string is left as it is.
            if (strParam2 != string.Empty)
            {
                strParam2 = DigestTools.GetMD5(strParam2);
            }

            object[] parameter = null;

            // Real-goods exchanges send type, id and both string parameters; virtual exchanges
            // send only type and id, leaving out strParam1 and the hashed strParam2.
            if(emType == emExchangeType.em_TYPE_REAL)
            {
                parameter = new object[] { (byte)emType, iGoodID, strParam1, strParam2 };
            }
            else if(emType == emExchangeType.em_TYPE_VIRTUAL)
            {
                parameter = new object[] { (byte)emType, iGoodID };
            }

            return MyGFSocket._sendMsg(key, parameter);
        }
        #endregion

        #region 新排行榜


        /// <summary>
        /// 发送新排行榜请求消息
        /// </summary>
        /// <param name="type">类型（0:王者之路、1:炫舞金币排行榜）</param>
        public bool SendGetRankInfo(int type)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c41";
            object[] parameter = { type };

            return MyGFSocket._sendMsg(key, parameter);
        }

        public bool sendQueryDataNum(Int32 iDataType)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c42";
            object[] parameter = { iDataType };
            return MyGFSocket._sendMsg(key, parameter);
        }

        /// <summary>
        /// type is a string here, not an int as in most other requests.
        /// </summary>
        public bool SendGetTurntableID(string type)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c43";
            object[] parameter = { type };
            return MyGFSocket._sendMsg(key, parameter);
        }
        #endregion

        //发送短信验证
        //密码找回方式一 绑定手机 
        public bool SendGetSMS(string strPhone)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c52";
            object[] parameter = { strPhone };

            return MyGFSocket._sendMsg(key, parameter);
        }

        public bool SendGetBombCoin(int itemId, string strExt = "")
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c50";
            // strExt is always included, so the empty default still gives a two-element array;
            // SendGetPayInfo and SendShopTestMaxBuy leave out an empty strExt instead.
            object[] parameter = { itemId, strExt };

            return MyGFSocket._sendMsg(key, parameter);
        }

        #region 新邮件模块

        /// <summary>
        /// 请求邮件数据
        /// </summary>
        public bool sendQueryMailData()
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c44";
            object[] parameter = { };

            return MyGFSocket._sendMsg(key, parameter);
        }
        /// <summary>
        /// 读取邮件消息
        /// </summary>
        /// <param name="iMailID">邮件ID</param>
        public bool sendReaderMail(Int32 iMailID)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c45";
            object[] parameter = { iMailID };

            return MyGFSocket._sendMsg(key, parameter);
        }
        /// <summary>
        /// 删除邮件消息
        /// </summary>
        /// <param name="iMailID">邮件ID</param>
        public bool sendDelMail(Int32 iMailID)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c46";
            object[] parameter = { iMailID };

            return MyGFSocket._sendMsg(key, parameter);
        }

        /// <summary>
        /// 领取附近,奖品消息
        /// </summary>
        /// <param name="iMailID">邮件ID</param>
        /// <param name="iGetType">领取类型</param>
        public bool sendGetAttachment(Int32 iMailID,Int32 iGetType)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c47";
            object[] parameter = { iMailID, iGetType };

            return MyGFSocket._sendMsg(key, parameter);
        }
        /// <summary>
        /// 无偿赠送道具
        /// </summary>
        /// <param name="iOhterMailID">发送给用户的ID</param>
        /// <param name="iItemID">赠送道具id</param>
        /// <param name="iNum">赠送道具数量</param>
        public bool sendFreeGive(Int32 iOhterMailID, Int32[] iItemID, Int32[] iNum)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c48";
            // The id array and the count array go in as two separate elements, in that order,
            // after the target id.
            object[] parameter = { iOhterMailID, iItemID, iNum };

            return MyGFSocket._sendMsg(key, parameter);
        }

        /// <summary>
        /// 发送出售道具消息
        /// </summary>
        /// <param name="iItemID">出售道具ID</param>
        /// <param name="iNum">出售道具数量</param>
        public bool sendSellItem(Int32 iItemID, Int32 iNum)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c49";
            object[] parameter = { iItemID, iNum};

            return MyGFSocket._sendMsg(key, parameter);
        }

        /// <summary>
        /// 查询用户信息（按照邮件ID）
        /// </summary>
        /// <param name="iMailID">邮件ID</param>
        public bool SendQueryUserInfoByMailID(Int32 iMailID)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c51";
            object[] parameter = { iMailID };

            return MyGFSocket._sendMsg(key, parameter);
        }


        #endregion

        // 商城模块
        // 商品最大可购买
        public bool SendShopTestMaxBuy(int iShopID, int iShopVer, int iGoodID, int iChanneID, string strExt = "")
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c53";
            object[] parameter = null;
            // Follows the same four-or-five element rule as SendGetPayInfo: strExt is added only
            // when it is neither null nor empty.
            if(String.IsNullOrEmpty(strExt) == true)
            {
                parameter = new object[] { iShopID, iShopVer, iGoodID, iChanneID };
            }
            else
            {
                parameter = new object[] { iShopID, iShopVer, iGoodID, iChanneID, strExt };
            }
            return MyGFSocket._sendMsg(key, parameter);
        }

        //查询商城布局
        public bool SendQueryShopLayout()
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c54";
            object[] parameter = { };

            return MyGFSocket._sendMsg(key, parameter);
        }

        //查询商城商品
        public bool SendQueryGoodData(int iShopID, int iShopVer, int iTagID, int iForce)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c55";
            object[] parameter = { iShopID, iShopVer, iTagID, iForce };

            return MyGFSocket._sendMsg(key, parameter);
        }

		// 新手引导状态设置
        /// <summary>
        /// 新手引导状态设置
        /// </summary>
        /// <param name="state">1-欢迎界面|2-切换炮台|3-开始游戏|4-补充能量</param>
        public bool SendGuideState(String state){
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c56";
            // state is a string even though the listed steps are numbers, so callers pass the step
            // as text.
            object[] parameter = { state };

            return MyGFSocket._sendMsg(key, parameter);
        }

        //兑换码兑换
        public bool SendRedeemCode(string strCode, string password)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            string key = "c58";
            object[] parameter = { strCode, password };

            return MyGFSocket._sendMsg(key, parameter);
        }

        /// <summary>
        /// 发送当前使用的渠道的SDK用户信息以供服务器验证
        /// </summary>
        /// <param name="strToken"></param>
        /// <param name="strCasionID"></param>
        /// <param name="strUserID"></param>
        /// <returns></returns>
        public bool SendW88Login(string strToken, string strCasionID, string strUserID)
        {
            if (MyGFSocket == null)
            {
                return false;
            }

            // Uses the same key, c1, as SendLogin; the two differ only in that this one carries
            // three strings and SendLogin carries none.
            string key = "c1";
            object[] parameter = { strToken, strCasionID, strUserID };
            return MyGFSocket._sendMsg(key, parameter);
        }
    }
}
