// 超级武器界面当前显示的子界面
public enum SuperState
{
    Main,   // 超级武器列表
    Sale,   // 出售
    Gave,   // 赠送
}
