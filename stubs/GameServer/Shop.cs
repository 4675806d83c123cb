// Stand-in for the game's (Java) server, the shop keys: its layout, its goods, the buy test and the pay info that opens an order.
// Orders are paid on the payment platform, which is not here: an order stays unpaid, and nothing is ever granted for it.
using System;
using System.Collections;
using System.Collections.Generic;
using MileZa.Net;
using sg.gf.mina.Entity;

namespace GameServer
{
    partial class Player
    {
        public readonly Dictionary<int, int> OrdersByGood = new Dictionary<int, int>();    // the orders opened (never paid), by good
    }

    public partial class Server
    {
        const int ShopId = 1;
        const int ShopVersion = 1;
        int m_nextOrder = 1;

        // The tabs: vKey's first field is the tab (1 coins, 2 diamonds, 3 gifts).
        static readonly NetShopTagVO[] s_tags =
        {
            Tag(11, "金币", "1"),
            Tag(12, "钻石", "2"),
            Tag(13, "礼包", "3"),
        };

        // The goods: vKey = tab, good icon[, item icon]; price in yuan. A gift may be ordered once.
        static readonly NetGoodsVO[] s_goods =
        {
            Good(101, 11, "一袋金币", 6, "1,shop_coin1,icon_coin", Item(1, "金币", 60000)),
            Good(102, 11, "两袋金币", 12, "1,shop_coin2,icon_coin", Item(1, "金币", 125000)),
            Good(103, 11, "一箱金币", 30, "1,shop_coin3,icon_coin", Item(1, "金币", 320000)),
            Good(104, 11, "两箱金币", 68, "1,shop_coin4,icon_coin", Item(1, "金币", 740000)),
            Good(105, 11, "一车金币", 128, "1,shop_coin5,icon_coin", Item(1, "金币", 1420000)),
            Good(106, 11, "金山", 328, "1,shop_coin6,icon_coin", Item(1, "金币", 3700000)),
            Good(107, 11, "金库", 648, "1,shop_coin7,icon_coin", Item(1, "金币", 7500000)),
            Good(201, 12, "一把钻石", 6, "2,shop_diamond1,icon_diamond", Item(2, "钻石", 60)),
            Good(202, 12, "一盒钻石", 30, "2,shop_diamond2,icon_diamond", Item(2, "钻石", 320)),
            Good(203, 12, "一箱钻石", 128, "2,shop_diamond3,icon_diamond", Item(2, "钻石", 1400)),
            Good(301, 13, "新手礼包", 6, "3,shop_gift1", Item(1, "金币", 50000), Item(2, "钻石", 20), Item(3, "冰冻", 5)),
            Good(302, 13, "豪华礼包", 98, "3,shop_gift2", Item(1, "金币", 900000), Item(2, "钻石", 300), Item(3, "冰冻", 20), Item(4, "锁定", 20)),
        };

        partial void AddShopKeys()
        {
            m_handlers["c54"] = ShopLayout;
            m_handlers["c55"] = ShopGoods;
            m_handlers["c53"] = ShopBuyTest;
            m_handlers["c35"] = PayInfo;
        }

        // (): the shop's tabs
        void ShopLayout(Session session, object[] v)
        {
            Hashtable extras = new Hashtable();
            extras["ShopID"] = ShopId;
            extras["ShopVer"] = ShopVersion;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynShopLayout, s_tags, extras);
        }

        // (shop, version, tab, force): the tab's goods
        void ShopGoods(Session session, object[] v)
        {
            int tag = (int)v[2];
            Hashtable extras = new Hashtable();
            extras["ShopID"] = ShopId;
            extras["ShopVer"] = ShopVersion;
            extras["ShopTag"] = tag;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynShopGoodsData, Array.FindAll(s_goods, g => g.tagId == tag), extras);
        }

        // (shop, version, good, channel[, ext]): 1 may be bought, 2 over its limit, 3 the shop has changed, 0 no such good
        void ShopBuyTest(Session session, object[] v)
        {
            if (session.Player == null)
            {
                Error(session, "c53", LOCAL_ERROR_CODE.EC_GetUserInfo_Faild);
                return;
            }
            int goodId = (int)v[2];
            NetGoodsVO good = Array.Find(s_goods, g => g.id == goodId);
            int result;
            if ((int)v[0] != ShopId || (int)v[1] != ShopVersion)
            {
                result = 3;
            }
            else if (good == null)
            {
                result = 0;
            }
            else if (Limit(good) > 0 && Orders(session.Player, goodId) >= Limit(good))
            {
                result = 2;
            }
            else
            {
                result = 1;
            }
            Hashtable extras = new Hashtable();
            extras["result"] = result;
            extras["ShopGoodID"] = goodId;
            extras["ChanneID"] = (int)v[3];
            extras["ext"] = v.Length > 4 ? (string)v[4] : "";
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_ShopBuyTest, null, extras);
        }

        // (goods type, good, pay platform, pay type[, ext]): opens an order and hands the platform its parameters; the order is
        // paid (or not) on the platform, so no PaymoneyOK follows from here
        void PayInfo(Session session, object[] v)
        {
            if (session.Player == null)
            {
                Error(session, "c35", LOCAL_ERROR_CODE.EC_GetUserInfo_Faild);
                return;
            }
            int goodId = (int)v[1];
            NetGoodsVO good = Array.Find(s_goods, g => g.id == goodId);
            if (good == null)
            {
                Error(session, "c35", LOCAL_ERROR_CODE.EC_Paymoney_DataError);
                return;
            }
            Player player = session.Player;
            string orderId = "o" + player.Id + "-" + m_nextOrder++;
            player.OrdersByGood[goodId] = Orders(player, goodId) + 1;

            MsgEntityPayInfo info = new MsgEntityPayInfo();
            info.payinfo = "{\"orderId\":\"" + orderId + "\",\"goodsId\":" + good.id + ",\"goodsName\":\"" + good.name + "\",\"price\":" + good.finalPrice
                + ",\"payPlat\":" + (int)v[2] + ",\"payType\":" + (int)v[3] + "}";
            Hashtable extras = new Hashtable();
            extras["ext"] = v.Length > 4 ? (string)v[4] : "";
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_PayInfo, info, extras);
        }

        static int Limit(NetGoodsVO good)
        {
            return good.vKey.StartsWith("3") ? 1 : 0;
        }

        static int Orders(Player player, int goodId)
        {
            int n;
            player.OrdersByGood.TryGetValue(goodId, out n);
            return n;
        }

        static NetShopTagVO Tag(int id, string name, string vKey)
        {
            NetShopTagVO tag = new NetShopTagVO();
            tag.id = id;
            tag.name = name;
            tag.vKey = vKey;
            return tag;
        }

        static NetGoodsVO Good(int id, int tag, string name, int price, string vKey, params NetGoodsItemVO[] items)
        {
            NetGoodsVO good = new NetGoodsVO();
            good.id = id;
            good.shopId = ShopId;
            good.tagId = tag;
            good.name = name;
            good.price = price;
            good.finalPrice = price;
            good.discount = 1f;
            good.vKey = vKey;
            good.extId = "";
            good.goodsItemArray = items;
            return good;
        }

        static NetGoodsItemVO Item(int id, string name, int num)
        {
            NetGoodsItemVO item = new NetGoodsItemVO();
            item.itemId = id;
            item.itemName = name;
            item.num = num;
            return item;
        }
    }
}
