// 排行榜类型：数值即 c41 请求与排行榜回复里的类型（0:王者之路、1:金币排行榜）
public enum RankTypeE
{
    Strength = 0,   // 王者之路
    Coin = 1,       // 金币排行榜
    Bomb = 2,       // 炸弹排行榜
}
