/*
 * Read-only holders for notices and awards. activityInfo copies index, title and content from a
 * Minalogingonggao entity. Each baseAward subclass fixes an Id plus its own fields in the
 * constructor and exposes them through getters only. loginAward also pushes its day count into
 * Global.Instance.GLoginDays when constructed, and achieveAward supplies a comparison for ordering
 * by level.
 */
using System;
using sg.gf.mina.Entity;



public class activityInfo
{
    private int mIndex;         //公告序号
    private string mTitle;      //公告标题
    private string mContent;    //公告内容

    /// <summary>
    /// Fields are copied at construction, so later changes to the entity are not seen here.
    /// </summary>
    public activityInfo(Minalogingonggao activity)
    {
        mIndex = activity.logingonggaoindex;
        mTitle = activity.logingonggaotitle;
        mContent = activity.logingonggaoinfo;
    }
    public int Index
    {
        get
        {
            return mIndex;
        }
    }
    public string Title
    {
        get
        {
            return mTitle;
        }
    }
    public string Content
    {
        get
        {
            return mContent;
        }
    }
}


/// <summary>
/// 奖励类型数据接口(登录奖励、在线奖励、炮台奖励)
/// </summary>
public class baseAward
{
    /// <summary>
    /// Protected so each subclass constructor can set it; a plain baseAward leaves it at 0.
    /// </summary>
    protected int mId;    //数据ID

    public int Id
    {
        get
        {
            return mId;
        }
    }
}
/// <summary>
/// 成就奖励
/// </summary>
public class achieveAward : baseAward
{
    private byte mAchieveType;   //成就类型
    private byte mLevel;         //成就等级

    public achieveAward(int id, byte type, byte level)
    {
        mId = id;
        mAchieveType = type;
        mLevel = level;
    }
    public byte AchieveType
    {
        get
        {
            return mAchieveType;
        }
    }
    public byte Level
    {
        get
        {
            return mLevel;
        }
    }
    //升序排列回调函数
    static public int compareByLevel(achieveAward t1, achieveAward t2)
    {
        // Matches Comparison<achieveAward>, so List.Sort can use it to order by ascending Level;
        // for example, levels 2 and 5 give -1, and equal levels give 0.
        return t1.Level < t2.Level ? -1 : (t1.Level > t2.Level ? 1 : 0);
    }
}
/// <summary>
/// 登录奖励
/// </summary>
public class loginAward : baseAward
{
    private byte mLastDays;          //连续签到天数
    private int mAwardThroughGun;    //兑换炮的标识位

    public loginAward(int id, byte days, int flag)
    {
        mId = id;
        mLastDays = days;
        mAwardThroughGun = flag;
        // Every loginAward constructed overwrites the shared GLoginDays value, so the last one
        // built decides it.
        Global.Instance.GLoginDays = days;
    }
    public byte LastDays
    {
        get
        {
            return mLastDays;
        }
    }
    public int AwardThroughGun
    {
        get
        {
            return mAwardThroughGun;
        }
    }
}
/// <summary>
/// 在线奖励
/// </summary>
public class onlineAward : baseAward
{
    private byte mLevel;  //在线奖励对应的等级

    public onlineAward(int id, byte level)
    {
        mId = id;
        mLevel = level;
    }
    public byte Level
    {
        get
        {
            return mLevel;
        }
    }
}
/// <summary>
/// 海岛奖励
/// </summary>
public class islandAward : baseAward
{
    private int mCoinNum;

    public islandAward(int id, int coinNum)
    {
        mId = id;
        mCoinNum = coinNum;
    }
    public int CoinNum
    {
        get
        {
            return mCoinNum;
        }
    }
}
