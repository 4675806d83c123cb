//玩家拥有的炮台及其强化等级
public class weaponInfo
{
    byte mType;     //炮台类型
    byte mLevel;    //强化等级

    public weaponInfo(byte type, byte level)
    {
        mType = type;
        mLevel = level;
    }

    /// <summary>
    /// The type is fixed at construction, and only Level can be changed later.
    /// </summary>
    public byte Type { get { return mType; } }
    public byte Level { get { return mLevel; } set { mLevel = value; } }
}
