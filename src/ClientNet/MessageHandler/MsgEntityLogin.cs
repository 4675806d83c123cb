/*
 * Collects the login reply: the user record, online award and weapon figures, an award list,
 * binding and login flags, payment totals and item counts.
 */
using sg.gf.mina.Entity;

namespace MileZa.Net
{
    public class MsgEntityLogin
    {
        public MinaUser user = new MinaUser();
        public int onlinetype;      // 0非在线登录 5疲劳登录
        public int onlineawardtime; // 下一个奖励需要300的个数
        public int[] weaponforceinfo = new int[5];  // 下一组要多少精力值
        public int awardCount;
        /// <summary>
        /// Preallocated with 100 slots; only the array is created here, not its elements.
        /// </summary>
        public MinaAward[] awards = new MinaAward[100];
        public int isBind;
        public int logintype;   // 0不在线 1 sqlite 4mysql    
        public int isHaveNORDETIAGuideAward;  // 是否拿过捕鱼必中引导奖励
        public int totalPayMoney;   // 总充值金额
        /// <summary>
        /// Four item counts, indexed by item type.
        /// </summary>
        public int[] daojus = new int[4];   // 道具数量列表
        public string jjhgameid;    // 捕鱼必中游戏ID
        public int bOpenIosPay;     // ios是否支持付费
    }
}
