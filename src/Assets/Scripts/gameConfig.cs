/*
 * Static gameplay tables read by array index: fish odds and speeds, prop costs, weapon exchange
 * steps, login and online award amounts, and the size, count and placement of score coins. The
 * file also defines the PathInfo, Achievement and WeaponInfo shapes those tables hold, and a small
 * int-keyed Parameters bag. Arrays with literal values are fully filled here. AchievementData,
 * WeaponInfoData, levelPromoteProp, propPromoteInLevel and GroupPathConfig.table start as zeros,
 * nulls or an empty dictionary and stay that way until something assigns them. The array
 * references are static, so every caller shares them, and any caller can change their elements in
 * place.
 */
using UnityEngine;
using System.Collections.Generic;
using sg.gf.mina.Entity;

namespace gameConfig
{
    public struct FishData
    {
        /// <summary>
        /// Holds 19 odds rising from 2 to 180, so valid indexes run 0 to 18.
        /// </summary>
        public static readonly int[] fishOdds = { 2, 4, 5, 6, 8, 10, 12, 16, 20, 30, 40, 60, 80, 100, 110, 120, 130, 150, 180 };

        /// <summary>
        /// Holds 23 entries, so valid indexes run 0 to 22.
        /// </summary>
        public static readonly int[] fishSpeed = { 10, 12, 12, 13, 13, 13, 20, 20, 20, 20, 20, 20, 20, 20, 24, 24, 24, 24, 36, 24, 20, 20, 20 };
    }

    public struct PropData
    {
        public static readonly int[] propCost = { 2, 2, 2, 2 };

        /// <summary>
        /// Allocated as 60 rows by 2 columns of 0f; readonly fixes only the array reference, so the
        /// cells can still be written in place.
        /// </summary>
        public static readonly float[,] levelPromoteProp = new float[60, 2];

        /// <summary>
        /// Allocated as 60 rows by 4 columns of 0f, under the same readonly rule as
        /// levelPromoteProp.
        /// </summary>
        public static readonly float[,] propPromoteInLevel = new float[60, 4];

        /// <summary>
        /// Twelve Vector3 values, indexes 0 to 11.
        /// </summary>
        public static readonly UnityEngine.Vector3[] propRelativeHelpNodePosition = { new Vector3(6.9f, 8f, 3f), new Vector3(8f, 8f, 3f), new Vector3(4f, 4f, 3f), 
                                                                                   new Vector3(4f, 4f, 3f), new Vector3(8f, 4f, 4f), new Vector3(6.9f, 9f, 2f), 
                                                                                   new Vector3(4f, 4f, 4f), new Vector3(2f, 2f, 3f), new Vector3(2f, 2f, 9f), 
                                                                                   new Vector3(4f, 8f, 4f), new Vector3(4f, 2f, 3f), new Vector3(2f, 2f, 9f) };
    }

    public struct GroupPathConfig
    {
        /// <summary>
        /// Starts empty, and reading a key that was never added throws KeyNotFoundException, so
        /// check with ContainsKey or TryGetValue first.
        /// </summary>
        public static Dictionary<int, PathInfo[]> table = new Dictionary<int, PathInfo[]>();

        /// <summary>
        /// Six entries, indexes 0 to 5.
        /// </summary>
        public static float[] waitTime = new float[] { 0.2f, 0.6f, 0.4f, 0.4f, 0.4f, 0.4f };
    }

    /// <summary>
    /// AchievementData holds 26 null slots and WeaponInfoData holds 5 until they are filled.
    /// WeaponGunValue has one row of 12 ascending steps, from 5 to 9999, for each of the five
    /// WeaponMinGunValue entries, and each row's first step equals that minimum of 5. coinSize,
    /// coinNum and scoreSize are parallel 24-entry arrays, and all three hold 0 at indexes 17, 18,
    /// 22 and 23.
    /// </summary>
    public class GameData
    {
        // 初始化多人成就数据
        public static Achievement[] AchievementData = new Achievement[26];

        // 炮台信息数据
        public static WeaponInfo[] WeaponInfoData = new WeaponInfo[5];

        // 炮台兑换最小值
        public static int[] WeaponMinGunValue = { 5, 5, 5, 5, 5 };

        // 炮台兑换参数
        public static int[,] WeaponGunValue = { { 5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999 },
                                                { 5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999 },
                                                { 5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999 },
                                                { 5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999 },
                                                { 5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999 } };

        // VIP难度系数
        public static float[,] vipPromote = { { 1f, 1.2f, 1.5f, 2f }, { 1f, 1f, 1.5f, 1.5f } };

        // 登录奖励描述
        public static int[] loginAward = { 30, 50, 80, 100, 150, 180, 200 };

        // 在线奖励描述
        public static int[] onlineAwardTime = { 180, 360, 720, 900, 1200 };
        /// <summary>
        /// Parallel to onlineAwardTime by index, with five entries each; for example, index 2 pairs
        /// time 720 with amount 80.
        /// </summary>
        public static int[] onlineAwardAmount = { 30, 50, 80, 100, 150 };

        // 计分币大小
        public static float[] coinSize = { 2.5f, 2.5f, 2.5f, 2.5f, 2.75f,
                                           3.0f, 3.0f, 3.25f, 3.5f, 3.5f, 
                                           3.75f, 3.75f, 4.0f, 4.0f, 4.0f,
                                           4.0f, 4.0f, 0.0f, 0.0f, 4.25f,
                                           4.25f, 4.25f, 0.0f, 0.0f };

        // 计分币数量
        public static int[] coinNum = { 3, 4, 5, 5, 5,
                                        6, 6, 6, 6, 7, 
                                        7, 7, 7, 7, 7,
                                        7, 7, 0, 0, 8, 
                                        8, 8, 0, 0 };

        // 计分币边缘大小
        public static float[] scoreSize = { 6.0f, 6.0f, 6.0f, 6.0f, 6.0f,
                                            6.5f, 7f, 7.5f, 8.0f, 8.5f, 
                                            9.0f, 9.5f, 10.0f, 10.0f, 10.0f,
                                            10.0f, 10.0f, 0.0f, 0.0f, 10.5f,
                                            10.5f, 10.5f, 0.0f, 0.0f };

        /// <summary>
        /// Eight offsets, the same as the largest count in coinNum (8); Vector3.right is (1, 0, 0).
        /// </summary>
        public static Vector3[] coinPosition = { Vector3.zero, new Vector3(-0.8f, 0f, 0f), new Vector3(-1.6f, 0f, -0.6f), new Vector3(0f, 0f, -0.9f), 
                                                  new Vector3(-1f, 0f, 0.8f), Vector3.right, new Vector3(-0.8f, 0f, -1.6f), new Vector3(1.5f, 0f, 1f) };

        // 计分币飞行速度
        public static float coinPopSpeed = 25f;

        public static float bulletY = 530f;
    }

    /// <summary>
    /// A value type, so reading an element out of a PathInfo array gives a copy, and changing that
    /// copy leaves the stored element unchanged.
    /// </summary>
    public struct PathInfo
    {
        public int pathIndex;
        public int stopAtStart;

        public PathInfo(int index, int stopInfo)
        {
            pathIndex = index;
            stopAtStart = stopInfo;
        }
    }

    public class Achievement
    {
        public string name;
        public string describe;
        /// <summary>
        /// Five null slots per Achievement until each AchievementCell is assigned.
        /// </summary>
        public AchievementCell[] cells = new AchievementCell[5];
    }
    public class AchievementCell
    {
        public int restrict;
        public int diamondAward;

        public AchievementCell(int restrict, int award)
        {
            this.restrict = restrict;
            diamondAward = award;
        }
    }

    [System.Serializable]
    public class WeaponInfo
    {
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public WeaponStrengthInfo[] strengthInfo;
    }

    [System.Serializable]
    public class WeaponStrengthInfo
    {
        public float[] attributeParam = new float[5];

        public int cost;

        /// <summary>
        /// Copies exactly the first five values into this instance's own array, so later changes to
        /// the caller's array do not reach it. A shorter array throws IndexOutOfRangeException, a
        /// null one throws NullReferenceException, and values past index 4 are ignored.
        /// </summary>
        public WeaponStrengthInfo(float[] attributeParam, int cost)
        {
            for (int i = 0; i < 5; i++)
            {
                this.attributeParam[i] = attributeParam[i];
            }
            this.cost = cost;
        }
    }
}


public class Parameters
{
    private Dictionary<int, object> mTable = new Dictionary<int, object>();

    /// <summary>
    /// The getter returns null for an absent key instead of throwing, so a stored null and a
    /// missing key look the same. The setter adds a new key or replaces an existing value, so
    /// assigning the same key twice keeps only the last value.
    /// </summary>
    public object this[int key]
    {
        get
        {
            return (mTable.ContainsKey(key)) ? mTable[key] : null;
        }
        set
        {
            if (mTable.ContainsKey(key))
            {
                mTable[key] = value;
            }
            else
            {
                mTable.Add(key, value);
            }
        }
    }
}
