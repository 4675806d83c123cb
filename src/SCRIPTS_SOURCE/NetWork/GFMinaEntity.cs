/*
 * Shared entity classes that go into requests and replies: shots, fish hits, user and desk
 * records, awards, goods, mail, ranks and exchange entries. Each class is a set of public fields
 * with no methods. Reference fields such as strings and arrays start null, and numeric fields
 * start at zero. NetMgr puts MinaPaoDan arrays, MinaFish arrays and MinaAward, MinaAwardGood and
 * MinaIosPayInfo objects straight into its send parameter arrays, and the MsgEntity classes hold
 * fixed-size arrays of several of the others.
 */
namespace sg.gf.mina.Entity
{    
    #region 调试版本的类

    //发炮地址信息
    public class MinaPaoDan
    {
        /// <summary>
        /// Instances of this class travel inside the paodans array that NetMgr.SendFaPao places
        /// into its parameters.
        /// </summary>
        public int paodanid;
        public float fPosition;
        public int paoType;
    }

    //击中鱼的信息
    public class MinaFish
    {
        /// <summary>
        /// Used in the fish-death reply classes and in both MinaFish arrays passed to
        /// NetMgr.SendFishDead.
        /// </summary>
        public int nFishid;//鱼唯一id
        public int nFishType;//鱼类型
        public int nFishSmallType;//鱼小类
        public int njinbiBeilv;
        public int ndaoju; // 0 无道具 | 1 鱼道具炸弹掉落 | 2 鱼道具金币掉落
        public int ndaojuNum;
    }
    //玩家信息
    public class MinaUser
    {
        public int userid;//玩家id
        /// <summary>
        /// A long, matching the long coin fields (jinbishu) of the reply classes.
        /// </summary>
        public long jinbi;//玩家金币
        public int paovalue;//玩家炮台倍率
        public string strNickName;//玩家名称
        public int jingyan;//玩家经验
        public int maxjingyan;//玩家最大经验
        public int zuanshi;
        public int userlevel;
        public int viplevel;
        public string phonenum;
        public int imageindex;
        public int sex;
    }

    //成就信息
    public class MinaAchievement
    {
        public byte achievementlevel;
        public int achievementnum; //已经完成的任务数量
    }

    //桌子上玩家信息
    public class MinaUserOfDesk
    {
        public byte zuoweihao;//座位号
        public byte weapontype;
        public int weaponforcetypelevel;//强化等级(type+level)
    }

    /// <summary>
    /// NetMgr.SendGetAward puts an instance of this class into its parameters, and
    /// MsgEntityGetaward and MsgEntityGetawardOK each hold one.
    /// </summary>
    public class MinaAward
    {
        public int awardid;
        public int type; //1金币 2钻石 3武器 4道具
        public int param1; //数量
        public int param2; //参数
    }

    /// <summary>
    /// Passed whole to NetMgr.SendAwardUsers and held in MsgEntityAwardGoodInfo; the zero
    /// initialisers equal the default for int, and awardtime starts null.
    /// </summary>
    public class MinaAwardGood
    {
        public int jinbinum = 0;
        public int zuanshinum = 0;
        public int wuqi1num = 0;
        public int wuqi2num = 0;
        public int wuqi3num = 0;
        public int wuqi4num = 0;
        public int daoju1num = 0;
        public int daoju2num = 0;
        public int daoju3num = 0;
        public int daoju4num = 0;
        public string awardtime;
    }

    /// <summary>
    /// Carries the same item-count fields as MinaAwardGood, plus an id, a name, a price and isOn,
    /// but it has no initialisers.
    /// </summary>
    public class MinaLibao
    {
        public int libaoid;
        public string libaoname;
        public int libaojiage;
        public int jinbinum;
        public int zuanshinum;
        public int wuqi1num;
        public int wuqi2num;
        public int wuqi3num;
        public int wuqi4num;
        public int daoju1num;
        public int daoju2num;
        public int daoju3num;
        public int daoju4num;
        public int isOn;
    }

    public class Minalogingonggao
    {
        public string logingonggaoinfo;
        public string logingonggaotitle;
        public int logingonggaoindex;
    }

    public class MinaChatContent
    {
        public string usernickname;
        public string chatinfo;
        public string chattime;
    }

    public class MinaOnlineUser
    {
        public int userid;
        public string strNickName;
        public long jinbi;
        public int zuanshi;
        public int userlevel;
        public int maxpaovalue;
        public string zhucetime;
        public int payjinbimoney;
        public int payzuanshimoney;
    }

    /// <summary>
    /// MsgEntityPlatGoods holds up to fourteen of these per reply.
    /// </summary>
    public class MinaPlatGoods
    {
        public int bigtype;	 //大类
        public int smalltype;//小类
        public int waresid;	 //类型id
        public int money;
    }

    #region ios充值提供支付信息
    //处理历史交易上送消息
    public class MinaIosPayInfo
    {
        /// <summary>
        /// NetMgr.SendIosPayInfo puts an instance into its parameter array together with the
        /// isLogin byte.
        /// </summary>
        public int userId;              //游戏玩家id
        public string receipt;          //receipt消息
        public string uuid;				//uid标志
    };
    #endregion

    #endregion

    #region 通用兑换中心
    /// <summary>
    ///  兑换物品
    /// </summary>
    public class NetExchgInfoVO
    {
        public int eid;					//兑换ID
        public int price;				//兑换价格
        public float discount;			//兑换折扣
        public long restNum;				//剩余数量
    }
    /// <summary>
    /// 物品兑换记录
    /// </summary>
    public class NetExchgDealVO
    {
        public int eid;					//兑换ID
        public string crtTime;           //兑换时间
        public int realPrice;			//支付价格
        public byte status;				//状态：0等待审核,1兑出,2兑出失败，3拒绝，4已审核
    }
    #endregion

    #region 新排行榜
    public class NetRankVO
    {
        public int userId;   	   //玩家ID
        public string name;		   //姓名
        public string icon;		   //头像
        public int rank;		   //排名
        public int itemId;		   //查询Item的ID
        public long num;		   //数量
    }
    #endregion

    #region 中奖记录和邮件
    public class NetMsgVO
    {
        public byte status;			       //状态
        public int custMsgId;			//邮件客户端ID
        public short type;				//邮件类型
        public string sender;			//邮件发送人
        public string title;			//邮件标题
        public string content;		    //邮件内容
        public string crtTime;			//邮件发送时间
        /// <summary>
        /// A jagged array that is null until assigned; each inner array is a separate object and
        /// can itself be null.
        /// </summary>
        public int[][] attachment;	       //道具（[0]:itemId [1]:num）
    }
    #endregion

    #region 新商城配置接口
    /// <summary>
    /// 商店标签
    /// </summary>
    public class NetShopTagVO
    {
        public int id;				//标签ID
        public string name;			//标签名称
        public string vKey;			//附加属性标签
    }

    /// <summary>
    /// 商品包含道具
    /// </summary>
    public class NetGoodsItemVO
    {
        public int itemId;			//道具ID
        public string itemName;		//道具名字
        public int num;				//道具数量
    }

    /// <summary>
    ///  商品信息
    /// </summary>
    public class NetGoodsVO
    {
        public int id;				//商品ID
        public string name;			//商品名称
        public int shopId;			//所属商店ID
        public int price;			//商品原价
        /// <summary>
        /// Stored separately from price; nothing in this class derives one value from the other.
        /// </summary>
        public int finalPrice;		//划线处理后最终价格
        public byte priceType;		//价格类型(1金币，2元宝)
        public float discount;		//折扣
        public string vKey;			//商品附加属性
        public int tagId;			//商品标签
        public string extId;		//渠道商品ID
        /// <summary>
        /// Null until assigned; each NetGoodsItemVO pairs one item id and name with its count.
        /// </summary>
        public NetGoodsItemVO[] goodsItemArray;	//商品包含道具
    }
    #endregion
}
