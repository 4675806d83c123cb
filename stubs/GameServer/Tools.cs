// Stand-in for the game's (Java) server, the fishing room's tools: weapons bought and upgraded with coins, batteries
// switched, fish locked, props used or bought, bombs, chat at the table, the online award and the level-up rewards.
using System;
using System.Collections.Generic;
using MileZa.Net;
using sg.gf.mina.Entity;

namespace GameServer
{
    partial class Player
    {
        public int Special;         // the special battery (21, 22) it has switched to, else 0
        public bool Mute;           // the operators have forbidden it to chat
        public DateTime OnlineDay;  // the day its online awards count for
        public int OnlineStep;      // the online award it waits for (all of them taken: OnlineAwardSeconds.Length)
        public DateTime OnlineDue;  // when that award is due
    }

    public partial class Server
    {
        // Seconds in the room before each online award of the day, and the awards (gameConfig.GameData.onlineAwardTime/Amount).
        public int[] OnlineAwardSeconds = { 180, 360, 720, 900, 1200 };
        static readonly int[] s_onlineAwards = { 30, 50, 80, 100, 150 };

        // A cannon's coin price by battery (WeaponInfo.csv's w88Price); its top level is 10 less its type (its level offset).
        static readonly int[] s_weaponPrices = { 0, 20000, 50000, 100000, 200000 };
        // The coins that raise a cannon to the level of each row (WeaponFocus.csv's w88Cost): row level + type + 1.
        static readonly int[] s_forceCosts = { 0, 1000, 2000, 5000, 10000, 20000, 30000, 50000, 80000, 120000, 200000 };
        const int TopForce = 10;
        // The coins a prop costs when it is bought and used at once (exp, auto, lock, speed), as the client checks.
        static readonly int[] s_propPrices = { 5, 5, 0, 5 };
        // What a bomb (items 41-45) pays: twice what it sells for.
        static readonly Dictionary<int, int> s_bombCoins = new Dictionary<int, int> { { 41, 10000 }, { 42, 20000 }, { 43, 40000 }, { 44, 100000 }, { 45, 200000 } };
        // The award for reaching each shown level (UpgradeAwards.csv): type 0-3 a prop, 4 diamonds, 5 coins; by shown level - 1.
        static readonly int[][] s_levelAwards =
        {
            new[] { 5, 500 }, new[] { 5, 1000 }, new[] { 0, 3 }, new[] { 5, 2000 }, new[] { 4, 10 }, new[] { 5, 3000 }, new[] { 5, 3500 },
            new[] { 1, 3 }, new[] { 5, 4500 }, new[] { 4, 20 }, new[] { 5, 5500 }, new[] { 5, 6000 }, new[] { 2, 3 }, new[] { 5, 7000 },
            new[] { 4, 30 }, new[] { 5, 8000 }, new[] { 5, 8500 }, new[] { 3, 3 }, new[] { 5, 9500 }, new[] { 4, 40 }, new[] { 5, 10500 },
            new[] { 5, 11000 }, new[] { 0, 3 }, new[] { 5, 12000 }, new[] { 4, 50 }, new[] { 5, 13000 }, new[] { 5, 13500 }, new[] { 1, 3 },
            new[] { 5, 14500 }, new[] { 4, 60 },
        };

        partial void AddToolKeys()
        {
            m_handlers["c8"] = PayCommodity;
            m_handlers["c9"] = WeaponForce;
            m_handlers["c10"] = SwitchWeapon;
            m_handlers["c12"] = LockFish;
            m_handlers["c13"] = UseProp;
            m_handlers["c14"] = PayProp;
            m_handlers["c15"] = Chat;
            m_handlers["c32"] = OnlineAward;
            m_handlers["c50"] = Bomb;
            // the room's keys, with what the tools add to them: a special battery's free shot, the rewards of a
            // level reached by a catch, the online award's clock once the room is up
            Action<Session, object[]> fire = m_handlers["c3"], fishDead = m_handlers["c4"], inDeskOk = m_handlers["c30"];
            m_handlers["c3"] = (session, v) => { if (!SpecialShot(session, v)) fire(session, v); };
            m_handlers["c4"] = (session, v) =>
            {
                int level = session.Player != null ? session.Player.Level : 0;
                fishDead(session, v);
                LevelAwards(session, level);
            };
            m_handlers["c30"] = (session, v) =>
            {
                inDeskOk(session, v);
                if (session.Player != null && session.Player.InDesk)
                {
                    SendOnlineAward(session);
                }
            };
        }

        // The operators forbid (or allow again) chatting to everybody logged in.
        public void ForbidChat(bool forbid)
        {
            lock (m_lock)
            {
                foreach (Session session in m_sessions)
                {
                    if (session.Player != null)
                    {
                        session.Player.Mute = forbid;
                        session.Reply(forbid ? MSGENTITY_TYPE.MSGENTITY_TYPE_ForbitChat : MSGENTITY_TYPE.MSGENTITY_TYPE_CancelForbitChat, null, null);
                    }
                }
            }
        }

        // (2, battery): buys a cannon with coins
        void PayCommodity(Session session, object[] v)
        {
            Player player = session.Player;
            byte big = (byte)v[0], weapon = (byte)v[1];
            if (player == null || big != 2 || weapon == 0 || weapon >= s_weaponPrices.Length)
            {
                Error(session, "c8", LOCAL_ERROR_CODE.EC_Commoditytype_ERROR);
                return;
            }
            if (player.Weapons[weapon] >= 0)
            {
                Error(session, "c8", LOCAL_ERROR_CODE.EC_Have_Weapon);
                return;
            }
            if (player.Coins < s_weaponPrices[weapon])
            {
                Error(session, "c8", LOCAL_ERROR_CODE.EC_Jinbi_NotEnough);
                return;
            }
            player.Coins -= s_weaponPrices[weapon];
            player.Weapons[weapon] = 0;
            MsgEntityPayCommodity paid = new MsgEntityPayCommodity();
            paid.bigtype = big;
            paid.smalltype = weapon;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_PAYCOMMODITY, paid, null);
            CoinsChanged(session);
        }

        // (battery, level): raises an owned cannon one level, or to its top (level -1, which the wire carries as 255)
        void WeaponForce(Session session, object[] v)
        {
            Player player = session.Player;
            byte weapon = (byte)v[0];
            if (player == null || weapon >= player.Weapons.Length || player.Weapons[weapon] < 0)
            {
                Error(session, "c9", LOCAL_ERROR_CODE.EC_UserNoWeapon_ERROR);
                return;
            }
            int level = player.Weapons[weapon], top = TopForce - weapon;
            int to = unchecked((sbyte)(byte)v[1]) == -1 ? top : (byte)v[1];
            if (level >= top || to != level + 1 && to != top || to > top)
            {
                Error(session, "c9", LOCAL_ERROR_CODE.EC_Weaponforce_Level_ERROR);
                return;
            }
            long cost = 0;
            for (int i = level + 1; i <= to; i++)
            {
                cost += s_forceCosts[i + weapon];
            }
            if (player.Coins < cost)
            {
                Error(session, "c9", LOCAL_ERROR_CODE.EC_Jinbi_NotEnough);
                return;
            }
            player.Coins -= cost;
            player.Weapons[weapon] = to;
            MsgEntityWeaponforce force = new MsgEntityWeaponforce();
            force.weapontype = weapon;
            force.forcelevel = (byte)to;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_WEAPONFORCE, force, null);
            CoinsChanged(session);
        }

        // (desk, seat, battery): an owned cannon, or a special battery while the bag holds one; the others see it
        void SwitchWeapon(Session session, object[] v)
        {
            if (!Seated(session, "c10", (int)v[0], (byte)v[1]))
            {
                return;
            }
            Player player = session.Player;
            byte weapon = (byte)v[2];
            bool special = weapon == 21 || weapon == 22;
            if (special ? player.ItemCount(weapon) <= 0 : weapon >= player.Weapons.Length || player.Weapons[weapon] < 0)
            {
                Error(session, "c10", LOCAL_ERROR_CODE.EC_Weapontype_ERROR);
                return;
            }
            player.Special = special ? weapon : 0;
            if (!special)
            {
                player.Weapon = weapon;
            }
            MsgEntitySwitchWeaponOther other = new MsgEntitySwitchWeaponOther();
            other.zuoweihao = player.Seat;
            other.weapontype = weapon;
            other.weaponforcetypelevel = special ? 0 : player.Weapons[weapon];
            ToOthers(player.Desk, session, MSGENTITY_TYPE.MSGENTITY_TYPE_SWITCHWEAPONOTHER, other);
        }

        // (desk, seat, MinaPaoDan[]...) with gun value 0 from a special battery: its one shot is free and takes the
        // battery from the bag. Other shots are the room's.
        bool SpecialShot(Session session, object[] v)
        {
            Player player = session.Player;
            if (player == null || player.Special == 0 || (int)v[2] != 0)
            {
                return false;
            }
            if (!Seated(session, "c3", (int)v[0], (byte)v[1]))
            {
                return true;
            }
            player.Items[player.Special] = player.ItemCount(player.Special) - 1;
            SendItems(session, new[] { player.Special });
            player.Special = 0;
            MsgEntityFapaoOwn own = new MsgEntityFapaoOwn();
            own.jinbishu = player.Coins;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_FAPAO_OWN, own, null);
            MsgEntityFapaoOther other = new MsgEntityFapaoOther();
            other.zuoweihao = player.Seat;
            other.jinbishu = player.Coins;
            other.paodans = (MinaPaoDan[])v[4];
            other.paodannum = (byte)other.paodans.Length;
            other.lockfish = (int)v[5];
            ToOthers(player.Desk, session, MSGENTITY_TYPE.MSGENTITY_TYPE_FAPAO_OTHER, other);
            return true;
        }

        // (desk, seat, fish, 0 lock / 1 release): the others see the seat's lock
        void LockFish(Session session, object[] v)
        {
            if (!Seated(session, "c12", (int)v[0], (int)v[1]))
            {
                return;
            }
            MsgEntityLockFish lockFish = new MsgEntityLockFish();
            lockFish.zhuohao = (int)v[0];
            lockFish.zuoweihao = session.Player.Seat;
            lockFish.fishid = (int)v[2];
            lockFish.type = (int)v[3];
            ToOthers(session.Player.Desk, session, MSGENTITY_TYPE.MSGENTITY_TYPE_LockFish, lockFish);
        }

        // (desk, seat, prop): uses one of the player's props
        void UseProp(Session session, object[] v)
        {
            int prop = (int)v[2];
            if (!Seated(session, "c13", (int)v[0], (int)v[1]))
            {
                return;
            }
            Player player = session.Player;
            if (prop < 0 || prop >= player.Props.Length || player.Props[prop] <= 0)
            {
                Error(session, "c13", LOCAL_ERROR_CODE.EC_Daojutype_ERROR);
                return;
            }
            player.Props[prop]--;
            UserData(session, 4 + prop, player.Props[prop], 1);
        }

        // (desk, seat, prop): buys a prop with coins and uses it at once
        void PayProp(Session session, object[] v)
        {
            int prop = (int)v[2];
            if (!Seated(session, "c14", (int)v[0], (int)v[1]))
            {
                return;
            }
            Player player = session.Player;
            if (prop < 0 || prop >= s_propPrices.Length)
            {
                Error(session, "c14", LOCAL_ERROR_CODE.EC_Daojutype_ERROR);
                return;
            }
            if (player.Coins < s_propPrices[prop])
            {
                Error(session, "c14", LOCAL_ERROR_CODE.EC_Jinbi_NotEnough);
                return;
            }
            player.Coins -= s_propPrices[prop];
            CoinsChanged(session);
            MsgEntityPaydaoju paid = new MsgEntityPaydaoju();
            paid.type = prop;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_PAYDAOJU, paid, null);
        }

        // (desk, seat, text): the line goes to everybody at the table, the sender too, unless it may not chat
        void Chat(Session session, object[] v)
        {
            string text = (string)v[2];
            if (!Seated(session, "c15", (int)v[0], (int)v[1]) || session.Player.Mute || string.IsNullOrEmpty(text))
            {
                return;
            }
            MsgEntityChatinfo chat = new MsgEntityChatinfo();
            chat.zuoweihao = session.Player.Seat;
            chat.chatinfo = text;
            chat.chattime = DateTime.Now.ToString("HH:mm");
            foreach (Session s in session.Player.Desk.Seats)
            {
                if (s != null)
                {
                    s.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_CHATINFO, chat, null);
                }
            }
        }

        // (): the online award that is due is paid; the next one starts counting
        void OnlineAward(Session session, object[] v)
        {
            Player player = session.Player;
            if (player == null || player.Desk == null || OnlineStep(player) >= OnlineAwardSeconds.Length || DateTime.UtcNow < player.OnlineDue)
            {
                Error(session, "c32", LOCAL_ERROR_CODE.EC_AwardData_ERROR);
                return;
            }
            player.Coins += s_onlineAwards[player.OnlineStep];
            CoinsChanged(session);
            player.OnlineStep++;
            player.OnlineDue = DateTime.MinValue;
            SendOnlineAward(session);
        }

        // The award the player waits for and the milliseconds to it (coin -1: all of today's are taken); its clock starts
        // the first time it sits.
        void SendOnlineAward(Session session)
        {
            Player player = session.Player;
            MsgEntityOnlineAward award = new MsgEntityOnlineAward();
            int step = OnlineStep(player);
            if (step >= OnlineAwardSeconds.Length)
            {
                award.coin = -1;
            }
            else
            {
                if (player.OnlineDue == DateTime.MinValue)
                {
                    player.OnlineDue = DateTime.UtcNow.AddSeconds(OnlineAwardSeconds[step]);
                }
                award.coin = s_onlineAwards[step];
                award.time = (int)Math.Max(0, (player.OnlineDue - DateTime.UtcNow).TotalMilliseconds);
            }
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_OnlineAward, award, null);
        }

        // The online award of today the player waits for (a new day starts from the first).
        static int OnlineStep(Player player)
        {
            if (player.OnlineDay != DateTime.Today)
            {
                player.OnlineDay = DateTime.Today;
                player.OnlineStep = 0;
                player.OnlineDue = DateTime.MinValue;
            }
            return player.OnlineStep;
        }

        // (bomb item, "angle,time,speed"): the bomb leaves the bag and pays; the others see it thrown
        void Bomb(Session session, object[] v)
        {
            Player player = session.Player;
            int item = (int)v[0];
            if (player == null || player.Desk == null || !s_bombCoins.ContainsKey(item) || player.ItemCount(item) <= 0)
            {
                Error(session, "c50", LOCAL_ERROR_CODE.EC_Daojutype_ERROR);
                return;
            }
            player.Items[item]--;
            SendItems(session, new[] { item });
            player.Coins += s_bombCoins[item];
            MsgEntityBombGetCoin coin = new MsgEntityBombGetCoin();
            coin.itemId = item;
            coin.addCoin = s_bombCoins[item];
            coin.coinCount = player.Coins;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_BombGetCoin, coin, null);
            CoinsChanged(session);
            MsgEntityBombOther other = new MsgEntityBombOther();
            other.itemId = item;
            other.zuoweihao = player.Seat;
            other.vProps = (string)v[1];
            ToOthers(player.Desk, session, MSGENTITY_TYPE.MSGENTITY_TYPE_Bomb_Other, other);
        }

        // The rewards of the levels reached since 'from'.
        void LevelAwards(Session session, int from)
        {
            Player player = session.Player;
            for (int level = from + 1; player != null && level <= player.Level && level < s_levelAwards.Length; level++)
            {
                int type = s_levelAwards[level][0], amount = s_levelAwards[level][1];
                if (type < 4)
                {
                    player.Props[type] += amount;
                    UserData(session, 4 + type, player.Props[type], 1);
                }
                else if (type == 4)
                {
                    player.Diamonds += amount;
                    UserData(session, 1, player.Diamonds, 0);
                }
                else
                {
                    player.Coins += amount;
                    CoinsChanged(session);
                }
            }
        }

        // The player's coins to it, and to the others at its desk.
        void CoinsChanged(Session session)
        {
            if (session.Player.Desk != null)
            {
                UserData(session, 0, session.Player.Coins, 0);
            }
            else
            {
                PushUserDataOwn(session, 0, session.Player.Coins);
            }
        }
    }
}
