namespace MileZa.Protocol
{
    //渔场道具序号(道具栏位置,CurrentProp中的位)
    public enum PropType
    {
        PROP_EXP = 0,   //经验卡
        PROP_AUTO = 1,  //自动发射
        PROP_LOCK = 2,  //锁定
        PROP_SPEED = 3, //加速
    }
}
