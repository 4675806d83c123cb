/*
 * Caches rank lists by rank type and refreshes the rank dialog when one arrives. SendInfo asks
 * NetMgr for a type by its integer value. OnRankInfoData closes the rank loading screen, stores
 * the array and tells RankDialogUI to redraw that type. Reset empties the cache.
 */
using UnityEngine;
using System.Collections;
using sg.gf.mina.Entity;

public class RankDataMgr : Singleton<RankDataMgr>
{
    /// <summary>
    /// Keys are RankTypeE values and values are the latest NetRankVO array for that type; a new
    /// arrival replaces the old one.
    /// </summary>
    public Hashtable rankInfoHash;

    public  RankDataMgr()
    {
        rankInfoHash = new Hashtable();
    }

    public void OnRankInfoData(RankTypeE type, NetRankVO[] info)
    {
        // Data arriving while there is no middle scene is dropped, without closing the loading
        // screen or caching it.
        if (gameInfo.getInstance().MiddleScene == null)
            return;

        LoadingUI.Instance.CloseLoading(LoadingTypeE.em_Type_Rank);

        if (rankInfoHash.ContainsKey(type))
            rankInfoHash[type] = info;
        else
            rankInfoHash.Add(type, info);

        RankDialogUI.Instance.UpdateInfo(type);
    }

    public void Reset()
    {
        rankInfoHash.Clear();
    }

    public void SendInfo(RankTypeE type)
    {
        MileZa.Net.NetMgr.GetSingletonPtr().SendGetRankInfo((int)(type));
    }

    public string GetRewardIcon(int iconType)
    {
        // Unknown reward types fall back to this default icon name.
        string strIcon = "b_jinbi";
        switch (iconType)
        {
            case (int)(gameInfo.ITEM_TYPE.ITEM_TYPE_DIAMOND):
                    {
                        strIcon = "b_zuanshi";
                    }
                    break;
                case (int)(gameInfo.ITEM_TYPE.ITEM_TYPE_MONEY):
                        {
                            strIcon = "rank-font-jianglijinbi";
                        }
                        break;
                    case (int)(gameInfo.ITEM_TYPE.ITEM_TYPE_SCORE):
                            {
                                strIcon = "b_zhenzhu";
                            }
                            break;
                        default:
                            break;
                    }
                    return strIcon;
                }
            }
