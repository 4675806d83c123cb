// 背包赠送界面用到的字符串表ID
public enum STRING_DEF
{
    FREE_GIVE_STRING0 = 5800,   // 底部提示
    FREE_GIVE_STRING1 = 5801,   // 物品说明：名称、数量、描述
    FREE_GIVE_STRING2 = 5802,   // 批量赠送引导
    FREE_GIVE_STRING3 = 5803,   // 批量赠送时的底部提示
    FREE_GIVE_STRING4 = 5804,   // 赠送确认：邮箱ID、昵称、物品
    FREE_GIVE_STRING7 = 5807,   // 邮箱ID输入框提示
    FREE_GIVE_STRING8 = 5808,   // 数量输入框提示
    FREE_GIVE_STRING9 = 5809,   // 背包为空
    FREE_GIVE_STRING10 = 5810,  // 请输入邮箱ID
    FREE_GIVE_STRING11 = 5811,  // 请选择赠送数量
    FREE_GIVE_STRING15 = 5815,  // 赠送数量超过拥有数量
}
