// 主菜单竖列按钮：数值即 MainMenuUI._columeNames 的下标
public enum MainMenuColume
{
    Mail = 0,       // 邮件
    Top = 2,        // 排行榜
    Bank = 4,       // 银行
    Recharge = 6,   // 充值（Cunkuan）
    Bind = 7,       // 绑定账号
}
