/*
 * Plain data holders, one per kind of server reply or push, that the client fills with decoded
 * message values; none carries behaviour or shared state. Several nest the entity types from
 * sg.gf.mina.Entity, such as MinaUser, MinaFish and MinaPaoDan. Array fields are created at fixed
 * lengths, so each starts as that many null references, and every entry must be constructed before
 * its fields are written. Separate count fields sit beside many of these arrays and are not tied
 * to the array length by any code here. Most seat fields named zuoweihao are bytes (0–255), but
 * MsgEntityChatinfo and MsgEntityLockFish hold them as int.
 */
using System;
using sg.gf.mina.Entity;

namespace MileZa.Net
{
    //其他玩家进入房间的信息
    public class MsgEntityInDeskOther
    {
        /// <summary>
        /// Both nested objects are constructed by the initialisers, so a new instance never has a
        /// null userofdesk or user; only the reference-type fields inside them start out null.
        /// </summary>
        public MinaUserOfDesk userofdesk = new MinaUserOfDesk();//炮台信息
        public MinaUser user = new MinaUser();//玩家自己的信息
    }

    //发射子弹后服务器返回的信息
    public class MsgEntityFapaoOwn
    {
        public long jinbishu;//自己金币
    }

    //其他人发射子弹
    public class MsgEntityFapaoOther
    {
        public byte zuoweihao;//座位号
        public long jinbishu;//金币数量
        public int paovalue;//炮台倍率
        /// <summary>
        /// The initialiser gives ten null slots, and a MinaPaoDan must be created in a slot before
        /// its fields can be set; the array length does not follow paodannum.
        /// </summary>
        public MinaPaoDan[] paodans = new MinaPaoDan[10];//炮弹信息
        /// <summary>
        /// Held as a byte, so a count above 255 cannot be stored here.
        /// </summary>
        public byte paodannum;//炮弹数
        public int lockfish;//锁定的鱼
    }

    //自己消灭鱼信息
    public class MsgEntityFishDeadOwn
    {
        public int paovalue;//炮台倍率
        public long jinbishu;//金币数量
        public int addzuanshi;//增加的钻石数量
        public int addjinbi;//增加的金币数量
        public int daojushu;//道具数量|道具类型
        public byte fishdeadnum;
        /// <summary>
        /// Has no initialiser, unlike the fishes array of MsgEntityFishDeadOther, so it stays null
        /// until a whole array is assigned to it.
        /// </summary>
        public MinaFish[] fishes;//被消灭的鱼信息
        public int jingyanbeishu;
        public byte zhadanfishdeadnum;
        /// <summary>
        /// One hundred null slots, kept apart from fishes; zhadanfishdeadnum beside it is a byte
        /// and does not resize this array.
        /// </summary>
        public MinaFish[] zhadanfishes = new MinaFish[100];
    }

    //其他人消灭鱼信息
    public class MsgEntityFishDeadOther
    {
        public byte zuoweihao;
        public int paovalue;//炮台倍率
        public long jinbishu;//金币数量
        public int addzuanshi;//增加的钻石数量
        public int addjinbi;//增加的金币数量
        public int daojushu;//道具类型
        /// <summary>
        /// Ten null slots from the start, whereas the matching field of MsgEntityFishDeadOwn begins
        /// as null.
        /// </summary>
        public MinaFish[] fishes = new MinaFish[10];//被消灭的鱼信息
        public byte fishdeadnum;
        public int jingyanbeishu;
        public byte zhadanfishdeadnum;
        public MinaFish[] zhadanfishes = new MinaFish[100];
    }

    //其他玩家离开桌子
    public class MsgEntityQuit
    {
        public byte zuoweihao;
        public int userid;
    }

    //服务器发来的新鱼信息
    public class MsgEntityNewFish
    {
        public int fishid;//鱼id
        public int basebeilv;//鱼基础倍率
        public byte fishtype;//鱼类型
        public int fishsmalltype;//鱼种小类
        public byte fishpathtype;//鱼路径类型
        public byte fishnum;//小鱼数量
        public int daojutype;//道具类型
    }

    //请求更改数据返回信息
    public class MsgEntityUserData
    {
        public int type;//类型1 修改金币 2修改炮台倍率 3修改经验 4修改等级 5钻石 6成就
        public long param1;//参数1
        public int param2;//参数2
    }

    //请求更改成功后返回的其他玩家信息
    public class MsgEntityUserDataOther
    {
        public byte zuoweihao;//座位号
        /// <summary>
        /// Repeats the type, param1 and param2 layout of MsgEntityUserData, with param1 as long and
        /// param2 as int, and adds the seat the change applies to.
        /// </summary>
        public int type;
        public long param1;
        public int param2;
    }

    //使用道具
    public class MsgEntityPaydaoju
    {
        public int type;//0冰冻 1锁定
    }

    //聊天信息返回
    public class MsgEntityChatinfo
    {
        /// <summary>
        /// An int here, while most other replies hold the seat as a byte.
        /// </summary>
        public int zuoweihao;//座位号
        public string chatinfo;//聊天信息
        public string chattime;//聊天时间
    }

    //领取领取信息
    public class MsgEntityGetaward
    {
        public MinaAward award;
    }

    //领取领取信息成功返回
    public class MsgEntityGetawardOK
    {
        public MinaAward award;
    }

    //成就发送数据成功后返回信息
    public class MsgEntityAchievement
    {
        /// <summary>
        /// Twenty-six null slots; each needs its own MinaAchievement before it is filled.
        /// </summary>
        public MinaAchievement[] minaachievement = new MinaAchievement[26];
    }

    //充值成功后返回的信息
    public class MsgEntityPayCommodity
    {
        public byte bigtype;
        public byte smalltype;
    }

    //武器强化协议
    public class MsgEntityWeaponforce
    {
        public byte weapontype;
        public byte forcelevel;
    }

    //异常退出信息
    public class MsgEntityException
    {
        public string key;
        public byte type;//1退出到登录2退出
    }

    //切换武器返回自己
    public class MsgEntitySwitchWeaponOwn
    {
        public byte weapontype;
        public int weaponforcetypelevel;
    }

    //切换武器返回别人
    public class MsgEntitySwitchWeaponOther
    {
        public byte zuoweihao;
        public byte weapontype;
        public int weaponforcetypelevel;
    }

    //领取领取物品列表
    public class MsgEntityAwardGoodInfo
    {
        public int goodnum;
        /// <summary>
        /// A thousand null slots are allocated with every instance; goodnum is a separate int and
        /// is not checked against this length here.
        /// </summary>
        public MinaAwardGood[] goods = new MinaAwardGood[1000];
    }

    //锁定鱼返回信息
    public class MsgEntityLockFish
    {
        public int zhuohao;
        public int zuoweihao;
        public int fishid;
        public int type;
    }

    //公告信息请求
    public class MsgEntitylogingonggao
    {
        /// <summary>
        /// A hundred null slots; logingonggaocount is stored separately from the array length.
        /// </summary>
        public Minalogingonggao[] logingonggaos = new Minalogingonggao[100];
        public int logingonggaocount;
    }

    //推送信息
    public class MsgEntityothergonggao
    {
        public string gonggaoinfo;
    }

    //修改图标名称成功
    public class MsgEntityModifyImageindex
    {
        public int imageindex;
    }

    //修改个人资料
    public class MsgEntityModifyPersonalInfo
    {
        public string nickname;
        public int sex;
        public string phonenum;
    }

    //查看保险箱
    public class MsgEntityGold
    {
        public long goldnum;
    }

    //绑定账号消息返回
    public class MsgEntityBindNORDETIA
    {
        public string phonenum;
        public int jjhgameid;
    }

    //管理员自己在后台执行操作后返回操作条数
    public class MsgEntityManagerState
    {
        public string result;
    }

    //返回在线数量
    public class MsgEntityManagerOnlineUsernum
    {
        public string info;
    }

    //返回平台物品
    public class MsgEntityPlatGoods
    {
        /// <summary>
        /// Fourteen null slots; count is stored separately from the array length.
        /// </summary>
        public MinaPlatGoods[] platgoods = new MinaPlatGoods[14];
        public int count;
    }

    //充值成功 返回数据
    public class MsgEntityPaymoneyOK
    {
        public int result;//充值结果
        public int iGoodID;
    }

    //领取在线奖励 返回数据
    public class MsgEntityOnlineAward
    {
        public int coin;
        public int time;
    }

    // 处理客户端的
    public class MsgEntityDealCpOrderid
    {
        public int count;
        /// <summary>
        /// No initialiser, so this is null until an array is assigned; count is a separate field.
        /// </summary>
        public string[] strCpOrderids;
    }

    /////////////////////////////////////////
    //返回支付信息给客户端(请求客户端请求后阻塞等待不要调用支付)
    public class MsgEntityPayInfo
    {
        public String payinfo;
    }

    //返回支付结果给客户端
    public class MsgEntityPayResult
    {
        public int result;
        public int totalPaymoney;
        public String curOrderid;
    }

    //返回魅力值信息
    public class MsgEntityCharmValue
    {
        public Int64 charmValue;
        public Int32 restOptTimes;
    }

    #region 处理IOS客户端返回结果
    //返回UUID列表
    public class MsgEntityIosPayRtn
    {
        public int count;
        /// <summary>
        /// No initialiser, so this is null until an array is assigned; count is a separate field.
        /// </summary>
        public string[] strUUIDs;
    }
    #endregion

    /// <summary>
    /// 积分兑换礼品码状态
    /// </summary>
    public class SynPearlExchangeCallback
    {
        public byte bType;
        public int iGoodID;
        public int iSurplus;
    }

    // 玩家转盘抽取
    public class MsgEntityTurntable
    {
        public int SelectID;//流水号
    }

    // 玩家转盘信息
    public class MsgEntityTurntableAll
    {
        /// <summary>
        /// The eight positions are separate fields rather than an array, so any code reading them
        /// must name each one in turn.
        /// </summary>
        public int item1;//1号位数字ID
        public int item2;//2号位数字ID
        public int item3;//3号位数字ID
        public int item4;//4号位数字ID
        public int item5;//5号位数字ID
        public int item6;//6号位数字ID
        public int item7;//7号位数字ID
        public int item8;//8号位数字ID
    }

    // 返回保险箱的类型
    public class MsgEntityBankType
    {
        public int result;
        /// <summary>
        /// Starts as an empty string rather than null, unlike the other string fields in these
        /// classes.
        /// </summary>
        public String msg = String.Empty;//提示的消息
    }

    // 设置保险箱密码返回结果
    public class MsgEntitySetBankPwd
    {
        public int result;
    }

    //设置新手引导步骤返回结果
    public class MsgEntityGuideState
    {
        public String state;
    }

    //炸弹道具获取金币数量
    public class MsgEntityBombGetCoin
    {
        public int itemId; //道具id
        public int addCoin; //获取的金币金额
        public long coinCount; //获取金币后该玩家包含的所有金币金额
    }

    // 炸弹道具自己和别人区分的返回类
    public class MsgEntityBombOther
    {
        public int itemId;
        public byte zuoweihao;
        public string vProps;
    }
}
