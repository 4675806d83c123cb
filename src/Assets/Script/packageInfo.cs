/*
 * Copies a MinaLibao record into read-only properties once, at construction, and gathers its four
 * numbered wuqi and daoju counts into two four-element arrays.
 */
using sg.gf.mina.Entity;

public class packageInfo
{
    int mId;
    public int Id { get { return mId; } }

    string mName;
    public string Name { get { return mName; } }

    int mCost;
    public int Cost { get { return mCost; } }

    int mCoinCount;
    public int CoinCount { get { return mCoinCount; } }

    int mDiamondCount;
    public int DiamondCount { get { return mDiamondCount; } }

    int[] mBatteryCount;
    public int[] BatteryCount { get { return mBatteryCount; } }

    int[] mPropCount;
    public int[] PropCount { get { return mPropCount; } }

    /// <summary>
    /// A null package throws NullReferenceException at the first field read.
    /// </summary>
    public packageInfo(MinaLibao package)
    {
        this.mId = package.libaoid;
        this.mName = package.libaoname;
        this.mCost = package.libaojiage;
        this.mCoinCount = package.jinbinum;
        this.mDiamondCount = package.zuanshinum;
        // Indexes 0 to 3 hold wuqi1num to wuqi4num in order, so BatteryCount[2] is wuqi3num.
        this.mBatteryCount = new int[] { package.wuqi1num, package.wuqi2num, package.wuqi3num, package.wuqi4num };
        this.mPropCount = new int[] { package.daoju1num, package.daoju2num, package.daoju3num, package.daoju4num };
    }
}
