// Stand-in for the game's (Java) server, the bank, exchange centre and prize wheel keys: pearls, the bank balance,
// the exchange stock and records of each player.
using System;
using System.Collections.Generic;
using MileZa.Net;
using sg.gf.mina.Entity;

namespace GameServer
{
    partial class Player
    {
        public long Pearls = 1000;
        // The bank balance as the game reads goldnum: hundredths of its unit of 1000 coins (it shows goldnum / 100,
        // deposits and withdraws in whole units).
        public long BankGold;
        public Dictionary<int, long> ExchangeStock;                                 // by good: how many this player may still exchange
        public readonly List<NetExchgDealVO> ExchangeRecords = new List<NetExchgDealVO>();    // the newest first
    }

    public partial class Server
    {
        const int CoinsPerBankUnit = 1000;
        const int BankGoldPerUnit = 100;
        const int SpinPearls = 10;          // what a spin of the wheel costs (TurntableUI.NeedPearlNum)
        const int PearlData = 14;           // userInfoChangeType.PearlNumChange, the c42 query of pearls

        // A good of the exchange centre: type 2 real (a phone top-up, sent by hand: its record waits), 3 virtual (paid at once).
        class ExchangeGood
        {
            public int Id, Type, Price, Stock, Coins, Diamonds, ItemId;
        }

        static readonly ExchangeGood[] s_exchangeGoods =
        {
            new ExchangeGood { Id = 101, Type = 2, Price = 1000, Stock = 5 },
            new ExchangeGood { Id = 102, Type = 2, Price = 2800, Stock = 3 },
            new ExchangeGood { Id = 103, Type = 2, Price = 4500, Stock = 2 },
            new ExchangeGood { Id = 201, Type = 3, Price = 100, Stock = 10, Coins = 100000 },
            new ExchangeGood { Id = 202, Type = 3, Price = 200, Stock = 10, Diamonds = 100 },
            new ExchangeGood { Id = 203, Type = 3, Price = 150, Stock = 5, ItemId = 41 },
        };

        // The wheel's eight prizes (the game's Lottery ids) and their weights.
        class WheelPrize
        {
            public int Id, Weight, Coins, Diamonds, ItemId;
        }

        static readonly WheelPrize[] s_wheel =
        {
            new WheelPrize { Id = 1, Weight = 30, Coins = 1000 },
            new WheelPrize { Id = 2, Weight = 20, Coins = 5000 },
            new WheelPrize { Id = 3, Weight = 10, Coins = 10000 },
            new WheelPrize { Id = 4, Weight = 2, Coins = 50000 },
            new WheelPrize { Id = 5, Weight = 20, Diamonds = 10 },
            new WheelPrize { Id = 6, Weight = 5, Diamonds = 50 },
            new WheelPrize { Id = 7, Weight = 10, ItemId = 41 },
            new WheelPrize { Id = 8, Weight = 3, ItemId = 42 },
        };

        partial void AddBankKeys()
        {
            m_handlers["c26"] = QueryBank;
            m_handlers["c27"] = FetchGold;
            m_handlers["c28"] = DepositGold;
            m_handlers["c42"] = QueryDataNum;
            m_handlers["c39"] = QueryExchange;
            m_handlers["c40"] = Exchange;
            m_handlers["c43"] = Wheel;
        }

        // (): the bank balance, and that the bank is open
        void QueryBank(Session session, object[] v)
        {
            if (session.Player == null)
            {
                Error(session, "c26", LOCAL_ERROR_CODE.EC_queryCoin_1);
                return;
            }
            MsgEntityGold gold = new MsgEntityGold();
            gold.goldnum = session.Player.BankGold;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_QueryGold, gold, null);
            MsgEntityBankType bank = new MsgEntityBankType();
            bank.result = 1;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_BankType, bank, null);
        }

        // (units, MD5 password): units of 1000 coins out of the bank; the password is the bound account's
        void FetchGold(Session session, object[] v)
        {
            Player player = session.Player;
            long units = (long)v[0];
            if (player == null)
            {
                Error(session, "c27", LOCAL_ERROR_CODE.EC_drawCoin_1);
            }
            else if (player.Password == null)
            {
                Error(session, "c27", LOCAL_ERROR_CODE.EC_NORDETIABind_NO);
            }
            else if (player.Password != (string)v[1])
            {
                Error(session, "c27", LOCAL_ERROR_CODE.EC_Login_2);
            }
            else if (units <= 0)
            {
                Error(session, "c27", LOCAL_ERROR_CODE.EC_drawCoin_2);
            }
            else if (units * BankGoldPerUnit > player.BankGold)
            {
                Error(session, "c27", LOCAL_ERROR_CODE.EC_drawCoin_3);
            }
            else
            {
                MoveGold(session, -units, MSGENTITY_TYPE.MSGENTITY_TYPE_FetchGold);
            }
        }

        // (units): units of 1000 coins into the bank
        void DepositGold(Session session, object[] v)
        {
            Player player = session.Player;
            long units = (long)v[0];
            if (player == null || units <= 0)
            {
                Error(session, "c28", LOCAL_ERROR_CODE.EC_depositCoin_1);
            }
            else if (units * CoinsPerBankUnit > player.Coins)
            {
                Error(session, "c28", LOCAL_ERROR_CODE.EC_depositCoin_2);
            }
            else
            {
                MoveGold(session, units, MSGENTITY_TYPE.MSGENTITY_TYPE_DepositGold);
            }
        }

        // Moves units of 1000 coins from the pocket into the bank (out of it when negative); the new coins, then the
        // bank's balance in the reply.
        void MoveGold(Session session, long units, MSGENTITY_TYPE reply)
        {
            Player player = session.Player;
            player.Coins -= units * CoinsPerBankUnit;
            player.BankGold += units * BankGoldPerUnit;
            PushUserDataOwn(session, 0, player.Coins);
            MsgEntityGold gold = new MsgEntityGold();
            gold.goldnum = player.BankGold;
            session.Reply(reply, gold, null);
        }

        // (data type): only pearls (14) are asked for
        void QueryDataNum(Session session, object[] v)
        {
            if (session.Player == null || (int)v[0] != PearlData)
            {
                Error(session, "c42", LOCAL_ERROR_CODE.EC_Param_Cont_ERROR);
                return;
            }
            PushUserDataOwn(session, PearlData, session.Player.Pearls);
        }

        // (type): 1 the player's records, 2 the real goods, 3 the virtual goods, with this player's stock
        void QueryExchange(Session session, object[] v)
        {
            Player player = session.Player;
            byte type = (byte)v[0];
            if (player == null || type < 1 || type > 3)
            {
                Error(session, "c39", LOCAL_ERROR_CODE.EC_Param_Cont_ERROR);
                return;
            }
            if (type == 1)
            {
                session.Reply(MSGENTITY_TYPE.MSGENTITY_CLIENT_NetExchgDealVO, player.ExchangeRecords.ToArray(), null);
                return;
            }
            List<NetExchgInfoVO> goods = new List<NetExchgInfoVO>();
            foreach (ExchangeGood good in s_exchangeGoods)
            {
                if (good.Type == type)
                {
                    NetExchgInfoVO info = new NetExchgInfoVO();
                    info.eid = good.Id;
                    info.price = good.Price;
                    info.discount = 1f;
                    info.restNum = StockOf(player)[good.Id];
                    goods.Add(info);
                }
            }
            session.Reply(type == 2 ? MSGENTITY_TYPE.MSGENTITY_CLIENT_SynExchangeRealData : MSGENTITY_TYPE.MSGENTITY_CLIENT_SynExchangeVirtualData,
                goods.ToArray(), null);
        }

        // (2, good, phone, MD5 password or "") a real good / (3, good) a virtual one, for pearls.
        // Answer bType: 0 no phone number, 1 done, 2 none left for this player, 4 pearls short, 5 failed (unknown good, wrong password)
        void Exchange(Session session, object[] v)
        {
            Player player = session.Player;
            if (player == null)
            {
                Error(session, "c40", LOCAL_ERROR_CODE.EC_GetUserInfo_Faild);
                return;
            }
            byte type = (byte)v[0];
            int id = (int)v[1];
            ExchangeGood good = Array.Find(s_exchangeGoods, g => g.Id == id && g.Type == type);
            byte result;
            if (good == null)
            {
                result = 5;
            }
            else if (type == 2 && string.IsNullOrEmpty((string)v[2]))
            {
                result = 0;
            }
            else if (type == 2 && player.Password != null && player.Password != (string)v[3])
            {
                result = 5;
            }
            else if (StockOf(player)[id] <= 0)
            {
                result = 2;
            }
            else if (player.Pearls < good.Price)
            {
                result = 4;
            }
            else
            {
                result = 1;
                player.Pearls -= good.Price;
                StockOf(player)[id]--;
                NetExchgDealVO record = new NetExchgDealVO();
                record.eid = id;
                record.crtTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                record.realPrice = good.Price;
                record.status = (byte)(type == 2 ? 0 : 1);      // a top-up waits to be sent, a virtual good is paid now
                player.ExchangeRecords.Insert(0, record);
                PushUserDataOwn(session, PearlData, player.Pearls);
                Pay(session, good.Coins, good.Diamonds, good.ItemId);
            }
            SynPearlExchangeCallback callback = new SynPearlExchangeCallback();
            callback.bType = result;
            callback.iGoodID = id;
            callback.iSurplus = good == null ? 0 : (int)StockOf(player)[id];
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynExchangeCallback, callback, null);
        }

        // ("0"): the wheel's eight prizes; ("1"): a spin for pearls, the prize drawn by weight and paid
        void Wheel(Session session, object[] v)
        {
            Player player = session.Player;
            string type = (string)v[0];
            if (player == null || (type != "0" && type != "1"))
            {
                Error(session, "c43", LOCAL_ERROR_CODE.EC_Param_Cont_ERROR);
                return;
            }
            if (type == "0")
            {
                MsgEntityTurntableAll all = new MsgEntityTurntableAll();
                all.item1 = s_wheel[0].Id;
                all.item2 = s_wheel[1].Id;
                all.item3 = s_wheel[2].Id;
                all.item4 = s_wheel[3].Id;
                all.item5 = s_wheel[4].Id;
                all.item6 = s_wheel[5].Id;
                all.item7 = s_wheel[6].Id;
                all.item8 = s_wheel[7].Id;
                session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SelectAllID, all, null);
                return;
            }
            if (player.Pearls < SpinPearls)
            {
                Error(session, "c43", LOCAL_ERROR_CODE.EC_Pearl_NotEnough);
                return;
            }
            int total = 0;
            foreach (WheelPrize p in s_wheel)
            {
                total += p.Weight;
            }
            int draw = m_random.Next(total);
            WheelPrize prize = s_wheel[0];
            foreach (WheelPrize p in s_wheel)
            {
                prize = p;
                draw -= p.Weight;
                if (draw < 0)
                {
                    break;
                }
            }
            player.Pearls -= SpinPearls;
            PushUserDataOwn(session, PearlData, player.Pearls);
            Pay(session, prize.Coins, prize.Diamonds, prize.ItemId);
            MsgEntityTurntable selected = new MsgEntityTurntable();
            selected.SelectID = prize.Id;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SelectID, selected, null);
        }

        static Dictionary<int, long> StockOf(Player player)
        {
            if (player.ExchangeStock == null)
            {
                player.ExchangeStock = new Dictionary<int, long>();
                foreach (ExchangeGood good in s_exchangeGoods)
                {
                    player.ExchangeStock[good.Id] = good.Stock;
                }
            }
            return player.ExchangeStock;
        }

        // Coins, diamonds or one item (into the bag, Mail.cs), and the new amounts pushed to the game.
        void Pay(Session session, int coins, int diamonds, int itemId)
        {
            Player player = session.Player;
            if (coins > 0)
            {
                player.Coins += coins;
                PushUserDataOwn(session, 0, player.Coins);
            }
            if (diamonds > 0)
            {
                player.Diamonds += diamonds;
                PushUserDataOwn(session, 1, player.Diamonds);
            }
            if (itemId > 0)
            {
                player.Items[itemId] = player.ItemCount(itemId) + 1;
                SendItems(session, new[] { itemId });
            }
        }

        // USERDATA_OWN: the player's new amount of one kind (userInfoChangeType: 0 coins, 1 diamonds, 14 pearls)
        static void PushUserDataOwn(Session session, int type, long value)
        {
            MsgEntityUserData data = new MsgEntityUserData();
            data.type = type;
            data.param1 = value;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_USERDATA_OWN, data, null);
        }
    }
}
