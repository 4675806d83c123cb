// 帮助页签类型：数值即 csv_instructInfo 表的 type 列
public enum InstructTypeE
{
    /// <summary>
    /// Numbering starts at 1, so 0 matches no tab.
    /// </summary>
    Fish = 1,       // 鱼
    Weapon = 2,     // 武器
    Prop = 3,       // 道具
}
