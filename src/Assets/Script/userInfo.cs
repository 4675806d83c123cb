/*
 * Copies a server MinaUser into a client-side record that the game edits afterwards through
 * setters. The one-argument constructor supplies a new array of four zero prop counts, while the
 * two-argument one stores the caller's array itself.
 */
using sg.gf.mina.Entity;

//玩家个人信息(登录时或别人进桌时由服务器的MinaUser生成)
public class userInfo
{
    string mNickName;           //昵称
    long mCoinCount;            //金币
    int mDiamondCount;          //钻石
    byte mLevel;                //等级(从0开始)
    int mCurrentExperience;     //当前经验
    int mNextTargetExperience;  //升级所需经验
    int mVipLevel;              //VIP等级
    /// <summary>
    /// Neither constructor fills this, so it stays 0 until the PearlNum setter runs.
    /// </summary>
    long mPearlNum;             //珍珠
    int[] mPropAmount;          //4种道具的数量
    string mPhoneNum;           //手机号
    int mSex;                   //性别 1女
    int mAvator;                //头像序号
    int mUserId;                //玩家id

    public userInfo(MinaUser user, int[] daojus)
    {
        mNickName = user.strNickName;
        mCoinCount = user.jinbi;
        mDiamondCount = user.zuanshi;
        // Stored as a byte, so the level is held in the range 0 to 255.
        mLevel = (byte)user.userlevel;
        mCurrentExperience = user.jingyan;
        mNextTargetExperience = user.maxjingyan;
        mVipLevel = user.viplevel;
        mPhoneNum = user.phonenum;
        mSex = user.sex;
        mAvator = user.imageindex;
        mUserId = user.userid;
        // The array is kept by reference, so counts changed through PropAmount are seen by whoever
        // passed it in, and a null argument leaves PropAmount null.
        mPropAmount = daojus;
    }

    //别人的信息没有道具数量
    public userInfo(MinaUser user)
        : this(user, new int[4])
    {
    }

    public string NickName { get { return mNickName; } set { mNickName = value; } }
    public long CoinCount { get { return mCoinCount; } set { mCoinCount = value; } }
    public int DiamondCount { get { return mDiamondCount; } set { mDiamondCount = value; } }
    public byte Level { get { return mLevel; } set { mLevel = value; } }
    public int CurrentExperience { get { return mCurrentExperience; } set { mCurrentExperience = value; } }
    public int NextTargetExperience { get { return mNextTargetExperience; } set { mNextTargetExperience = value; } }
    public int VipLevel { get { return mVipLevel; } set { mVipLevel = value; } }
    public long PearlNum { get { return mPearlNum; } set { mPearlNum = value; } }
    /// <summary>
    /// There is no setter, but the elements can still be changed through the returned array.
    /// </summary>
    public int[] PropAmount { get { return mPropAmount; } }
    public string PhoneNum { get { return mPhoneNum; } set { mPhoneNum = value; } }
    public int Sex { get { return mSex; } set { mSex = value; } }
    public int Avator { get { return mAvator; } set { mAvator = value; } }
    /// <summary>
    /// Only the constructor sets the id.
    /// </summary>
    public int UserId { get { return mUserId; } }
}
