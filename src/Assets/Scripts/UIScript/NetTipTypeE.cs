// 提示框类型：决定 TipDialogUI 点确定后做什么
public enum NetTipTypeE
{
    /// <summary>
    /// tip is 0, the field default, so an unset type means no follow-up.
    /// </summary>
    tip,            // 普通提示，无后续操作
    load,           // 重新连接服务器
    login,          // 回到加载场景
    middle,         // 大厅断线，重置后回到加载场景
    game,           // 渔场断线，重置后回到加载场景
    actSceneExit,   // 退出渔场回到大厅
}
