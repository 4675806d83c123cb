/*
 * Holds shared static tables for the game: a word list, UI colours, panel depth numbers, file
 * extensions, and integer ids for battery types, prop types and login channels. None of it runs
 * logic. The word, colour and depth fields are static but not readonly, so any code can reassign
 * them at runtime for every reader. The const members are fixed and are copied into calling code
 * at compile time.
 */
using UnityEngine;

namespace Defines
{
    public class UIDefine
    {
        /// <summary>
        /// Mixes single characters, multi-character strings and one lone space, and some entries
        /// repeat (such as "银庄", "上分" and "V"), so a loop over the array visits those texts more
        /// than once.
        /// </summary>
        public static string[] strValidate = new string[]
        { 
            "QQ","Qq","qQ","qq",
            " ",
            "上分","下分","联系","买分","卖分",
            "手","微","薇","V","分","管","赌","共","法","财","压","厍","冨","収","庒","絡","金","银","网","q","收","钱","出","商","◆","█","★","●","☆","上","退","下",
            "售","在","·","客","快","习","李","曾","江","高","令","周","政","邓","贪","中","常","恭","?","机","r","理","博","产","轮","富","库","庄","络",
            "购","铺","线","号","柜","务","子","服","豆","近","克","庆","泽","官","计","永","变","小","纪","委","治","府","喜","员","党","功","平","强","红",
            "民","划","康","Q",
            "财富","金库","银商","银庄","网络","收购","收售","钱庄","收分","出分","银庄","商铺","银铺","上分","下分","退分","在线","银号","商柜","商务",
            "专线","商号","快线","店",
            "V","v","威","维","唯","卫","蓶","扣"
        };
    }

    /// <summary>
    /// 界面文字颜色属性
    /// </summary>
    public class UIColor
    {
        /// <summary>
        /// Each Color32 takes red, green, blue and alpha as bytes from 0 to 255, so 255, 122, 25
        /// with alpha 255 is a strong orange at full opacity.
        /// </summary>
        public static Color32 colYellowBtOL = new Color32(255, 122, 25, 255);
        public static Color32 colGreenBtOL = new Color32(16, 80, 0, 255);
        public static Color32 colLabelSetBlue = new Color32(36, 139, 219, 255);
        public static Color32 colOrangeBtOL = new Color32(86, 38, 0, 255);
        /// <summary>
        /// Alpha 0 makes this colour fully transparent whatever its RGB values.
        /// </summary>
        public static Color32 colTips = new Color32(0, 0, 0, 0);
        public static Color32 colLightBack = new Color32(6, 75, 109, 255);
        public static Color32 colDeepBack = new Color32(255, 255, 255, 255);
        public static Color32 colGray200 = new Color32(200, 200, 200, 255);
        public static Color32 colGray100 = new Color32(100, 100, 100, 255);
        public static Color32 colLabelSetButtom6 = new Color32(196, 196, 196, 255);
        public static Color32 colLabelSetTop7 = new Color32(204, 255, 0, 255);
        public static Color32 colLabelSetButtom7 = new Color32(0, 255, 0, 255);
        public static Color32 colLabelSetTop8 = new Color32(246, 255, 0, 255);
        /// <summary>
        /// Alpha is 225 here rather than 255, so this colour is slightly see-through.
        /// </summary>
        public static Color32 colLabelSetButtom8 = new Color32(227, 157, 5, 225);
        public static Color32 colLabelSetTop9 = new Color32(255, 139, 237, 255);
        public static Color32 colLabelSetButtom9 = new Color32(255, 0, 216, 255);
        public static Color32 colExRecord = new Color32(0, 76, 152, 255);
        public static Color32 colGoodNameOutline = new Color32(86, 37, 0, 255);
        public static Color32 colGoodName = new Color32(255, 210, 0, 255);
        public static Color32 colShopItemNameOutline = new Color32(86, 37, 0, 255);
        public static Color32 colShopItemName = new Color32(255, 255, 255, 255);
        public static Color32 colShopGiftNameOutline = new Color32(86, 37, 0, 255);
        public static Color32 colShopGiftName = new Color32(255, 216, 0, 255);
    }

    /// <summary>
    /// Several panels share a value (10, 11 and 290 each appear more than once), so those panels
    /// get equal depth. The list is not in numeric order either: ChatDialog is 8 but comes after an
    /// entry of 13.
    /// </summary>
    public class Def_Panel_Depth
    {
        public static int Panel_LoginUI = 1;    //登录
        public static int PersonalInfo = 4;
        public static int UserInfoModify = 6;   //个人信息界面
        public static int ExchangeCenter = 7;   //话费兑换界面
        public static int NewLoginAward = 10;    //新手登陆领取
        public static int Mail = 10;    //邮件
        public static int SuperWeapon = 11; //超值礼包
        public static int BindNORDETIA = 11;     //绑定金将号界面
        public static int Shop = 11;        //商城界面
        public static int RedeemCode = 11;  //兑换码
        public static int IosPay = 13;  //IOS支付显示界面
        public static int ChatDialog = 8;
        public static int RegisterUI = 12;   //注册
        public static int Panel_WebView = 200;
        public static int Panel_Tip = 290;
        public static int Panel_LinkTip = 290;
        public static int Panel_NetTip = 295;
        public static int Panel_Loading = 300;
        public static int Panel_NetStateTips = 301;
        public static int Panel_UpdateVersion = 400;
    }

    public class FileConfig
    {
        /// <summary>
        /// The extensions include the leading dot, so they can be appended straight to a base name:
        /// "Fish" + FileCsv gives "Fish.csv".
        /// </summary>
        public const string FilePrefab = ".prefab";
        public const string FileCsv = ".csv";

    }

    public class SpecialBatteryType
    {
        /// <summary>
        /// -1 lies outside the special ids 21 and 22, which lets it stand for the plain,
        /// non-special battery.
        /// </summary>
        public const int normal = -1;   //普通炮台
        public const int chaoneng = 21;   //超能炮台
        public const int zuantou = 22;   //钻头炮台
    }

    /// <summary>
    /// The ids are not contiguous (0 to 5, then 14, then 41 to 45 for the bombs), so code must not
    /// assume a dense range when indexing by them.
    /// </summary>
    public class PropType
    {
        public const int prop_exp = 0;      /*"经验卡1特殊","经验卡Lv1使用后30秒内，对应炮台的获得经验+50，完成30秒后，经验+0","1001","","6E33k_15","1"*/
        public const int prop_auto = 1;     /*"自动发射1特殊","自动发射Lv1使用后30秒内，系统将按指定的时间间隔进行自动发射子弹(间隔10秒)，完成30秒后，用户将恢复为手动发射子弹","1002","","6E33k_12","1"*/
        public const int prop_lock = 2;     /*"锁定1特殊","锁定Lv1使用后30秒内，将玩家锁定的一条鱼作为优先射击目标，自动瞄准该目标射击(间隔1秒)，完成30秒后，用户将恢复为不锁定鱼","1004","","6E33k_13","1"*/
        public const int prop_speedUp = 3;
        public const int diamond = 4;       /*"钻石","可购买所有道具和礼包，故将其视为货币，每天送一定量","4","","6E33k_1","1"*/
        public const int coin = 5;          /*"金币","可直接用来开炮/发炮，是游戏内核心用途的货币，","5","","6E33k_3","1"*/
        public const int pearl = 14;        /*"珍珠","可150，在渔场内获得，也可兑换实物","14","","6E33k_7","1"*/
        public const int bomb_putong = 41;
        public const int bomb_baiyin = 42;
        public const int bomb_huangjin = 43;
        public const int bomb_zijin = 44;
        public const int bomb_qicai = 45;
    }

    public class LoginChannel   //登陆渠道
    {
        public const int CHANNEL_QIHOO360 = 10;    /*"360登录","","10","360登录","browser_chn.1","1.1.1"*/
        public const int CHANNEL_YSDK_QQ = 11;     /*"YSDK_QQ登录","","11","YSDK_QQ登录","browser_chn.3","1.1.1"*/
        public const int CHANNEL_YSDK_WX = 12;     /*"YSDK_WX登录","","12","YSDK_WX登录","browser_chn.3","1.1.1"*/
        public const int CHANNEL_IOS_QQ = 13;      /*"IOS_QQ登录","","13","IOS_QQ登录","browser_chn.5","1.1.1"*/
        public const int CHANNEL_IOS_WX = 14;      /*"IOS_WX登录","","14","IOS_WX登录","browser_chn.5","1.1.1"*/
        public const int CHANNEL_AND_ALI = 15;      /*"ANDROID_ALI登录","","15","ANDROID_ALI登录","browser_chn.4","1.1.1"*/
        public const int CHANNEL_AND_BAIDU = 16;    /*"ANDROID_BAIDU登录","","16","ANDROID_BAIDU登录","browser_chn.7","1.1.1"*/
        /// <summary>
        /// Shares the value 16 with CHANNEL_AND_BAIDU, so a check against either constant matches
        /// the same id, and the two channels cannot be told apart by value.
        /// </summary>
        public const int CHANNEL_AND_OPPO = 16;    /*"ANDROID_OPPO登录","","16","ANDROID_OPPO登录","browser_chn.7","1.1.1"*/
    }
}
