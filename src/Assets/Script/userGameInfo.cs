/*
 * Holds one player's seat at a fishing table, built from the server's MinaUserOfDesk plus the
 * table id; the gun value starts at the configured minimum for the cannon type, and the gun values
 * can be changed later through the setters.
 */
using sg.gf.mina.Entity;

//玩家在渔场桌子上的信息(座位、炮台、炮值)
public class userGameInfo
{
    int mTableId;       //桌号
    byte mDeskIndex;    //座位号
    int mWeaponType;    //炮台类型
    int mGunValue;      //当前炮值
    int mMinGunValue;   //最低炮值
    int mMaxGunValue;   //最高炮值

    public userGameInfo(MinaUserOfDesk userOfDesk, int tableId)
    {
        mTableId = tableId;
        mDeskIndex = userOfDesk.zuoweihao;
        mWeaponType = userOfDesk.weapontype;
        //进桌时炮值从该炮台的最低值开始
        if (!Util.IsSpecialBattery(mWeaponType))
        {
            mMinGunValue = gameConfig.GameData.WeaponMinGunValue[mWeaponType];
        }
        // For a special battery type the minimum is not read from the config, and the maximum is
        // never set here, so those values stay 0 until their setters run.
        mGunValue = mMinGunValue;
    }

    public int TableId { get { return mTableId; } }
    public byte DeskIndex { get { return mDeskIndex; } }
    public int WeaponType { get { return mWeaponType; } }
    public int GunValue { get { return mGunValue; } set { mGunValue = value; } }
    public int MinGunValue { get { return mMinGunValue; } set { mMinGunValue = value; } }
    public int MaxGunValue { get { return mMaxGunValue; } set { mMaxGunValue = value; } }
}
