// Stand-in for the game's (Java) server, the fishing room: desks of four seats by scenery, new fish pushed on a timer while
// someone sits at a desk, shots charged by the gun value, catches decided by the server's own rule and paid, fish tides.
using System;
using System.Collections.Generic;
using System.Threading;
using MileZa.Net;
using sg.gf.mina.Entity;

namespace GameServer
{
    // A player's seat in the room.
    partial class Player
    {
        public Desk Desk;           // the desk it sits at, or null
        public byte Seat;
        public byte Weapon;         // the battery it sat down with
        public bool InDesk;         // its room has loaded (c30): it gets the desk's fish
        public readonly Dictionary<int, Bullet> Bullets = new Dictionary<int, Bullet>();   // its shots in flight, by bullet id
    }

    class Bullet
    {
        public int Value;           // the gun value it was paid with
        public int HitsLeft;        // the fish it may still hit
    }

    // A table of four seats in one scenery, with its fish and its timer.
    class Desk
    {
        public int Id;
        public byte Scene;
        public readonly Session[] Seats = new Session[4];
        public readonly Dictionary<int, Fish> Fish = new Dictionary<int, Fish>();     // the living fish by id (a chain by its first id)
        public int NextFishId;
        public int Pushed;                          // new fish sent so far
        public int Tides;                           // tides run so far
        public DateTime NextFish, NextTide;
        public DateTime TideEnd = DateTime.MaxValue;
        public int TideFrom;                        // the ids the clients give their tide fish: TideFrom up to TideFrom + TideIds
        public readonly HashSet<int> TideCaught = new HashSet<int>();
    }

    class Fish
    {
        public int Type;
        public int Odds;
        public int Count = 1;       // a chain is three fish
        public int Taken;           // the gun value it has taken
        public DateTime Gone;       // it has left the screen by then
    }

    public partial class Server
    {
        // Seconds between new fish at a desk, seconds of fish before a tide, seconds a tide lasts.
        public float FishEvery = 1.5f;
        public float TideEvery = 300f;
        public float TideFor = 60f;

        // gameConfig.FishData.fishOdds; the gun values of every battery; the level each scenery asks for (shown level,
        // csv_sceneryRequireLevel); the group sizes gameConfig.GroupPathConfig has paths for.
        static readonly int[] s_odds = { 2, 4, 5, 6, 8, 10, 12, 16, 20, 30, 40, 60, 80, 100, 110, 120, 130, 150, 180 };
        static readonly int[] s_gunValues = { 5, 10, 50, 100, 300, 500, 700, 1000, 3000, 5000, 7000, 9999 };
        static readonly int[] s_sceneLevels = { 1, 10, 20, 30, 5 };
        static readonly byte[] s_groupSizes = { 3, 4, 5, 6, 8, 9, 10 };
        const int MinGunValue = 5;
        const int TideIds = 500;
        const int FishLife = 60;     // seconds

        readonly List<Desk> m_desks = new List<Desk>();
        int m_nextDeskId = 1;
        Timer m_fishTimer;

        partial void AddRoomKeys()
        {
            m_handlers["c2"] = InDesk;
            m_handlers["c30"] = InDeskOk;
            m_handlers["c3"] = Fire;
            m_handlers["c4"] = FishDead;
            m_handlers["c5"] = QuitDesk;
            m_fishTimer = new Timer(delegate
            {
                lock (m_lock)
                {
                    try
                    {
                        Tick();
                    }
                    catch (Exception e)
                    {
                        m_log.WriteLine("fish timer: " + e.Message);
                    }
                }
            }, null, 100, 100);
        }

        // (scenery, battery): a seat at a desk of that scenery; the others there see the newcomer
        void InDesk(Session session, object[] v)
        {
            Player player = session.Player;
            byte scene = (byte)v[0], weapon = (byte)v[1];
            if (player == null)
            {
                Error(session, "c2", LOCAL_ERROR_CODE.EC_GetUserInfo_Faild);
                return;
            }
            if (scene >= s_sceneLevels.Length)
            {
                Error(session, "c2", LOCAL_ERROR_CODE.EC_Scenetype_ERROR);
                return;
            }
            if (player.Level + 1 < s_sceneLevels[scene])
            {
                Error(session, "c2", LOCAL_ERROR_CODE.EC_Userlevel_NotEnough);
                return;
            }
            if (weapon >= player.Weapons.Length || player.Weapons[weapon] < 0)
            {
                Error(session, "c2", LOCAL_ERROR_CODE.EC_Weapontype_ERROR);
                return;
            }
            Leave(session);
            Desk desk = m_desks.Find(d => d.Scene == scene && Array.IndexOf(d.Seats, null) >= 0);
            if (desk == null)
            {
                desk = new Desk();
                desk.Id = m_nextDeskId++;
                desk.Scene = scene;
                desk.NextTide = DateTime.UtcNow.AddSeconds(TideEvery);
                m_desks.Add(desk);
            }
            byte seat = (byte)Array.IndexOf(desk.Seats, null);
            desk.Seats[seat] = session;
            player.Desk = desk;
            player.Seat = seat;
            player.Weapon = weapon;
            player.InDesk = false;
            player.Bullets.Clear();

            List<MinaUser> users = new List<MinaUser>();
            List<MinaUserOfDesk> seats = new List<MinaUserOfDesk>();
            foreach (Session other in Others(desk, session))
            {
                users.Add(User(other.Player));
                seats.Add(UserOfDesk(other.Player));
            }
            MsgEntityInDeskOwn own = new MsgEntityInDeskOwn();
            own.userofdesk = UserOfDesk(player);
            own.zhuohao = desk.Id;
            own.userothers = users.ToArray();
            own.userofdeskOthers = seats.ToArray();
            own.fishChaotime = desk.TideEnd == DateTime.MaxValue && desk.NextTide > DateTime.UtcNow
                ? (int)(desk.NextTide - DateTime.UtcNow).TotalMilliseconds : 0;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_INDESKOWN, own, null);

            MsgEntityInDeskOther newcomer = new MsgEntityInDeskOther();
            newcomer.user = User(player);
            newcomer.userofdesk = UserOfDesk(player);
            ToOthers(desk, session, MSGENTITY_TYPE.MSGENTITY_TYPE_INDESKOTHER, newcomer);
        }

        // (desk, seat): the room has loaded; its desk's fish start when it is the first
        void InDeskOk(Session session, object[] v)
        {
            if (!Seated(session, "c30", (int)v[0], (int)v[1]))
            {
                return;
            }
            Desk desk = session.Player.Desk;
            if (!Array.Exists(desk.Seats, s => s != null && s.Player.InDesk))
            {
                desk.NextFish = DateTime.UtcNow;
            }
            session.Player.InDesk = true;
        }

        // (desk, seat, gun value, bullets, MinaPaoDan[], lock): each bullet costs the gun value
        void Fire(Session session, object[] v)
        {
            if (!Seated(session, "c3", (int)v[0], (byte)v[1]))
            {
                return;
            }
            Player player = session.Player;
            int value = (int)v[2];
            MinaPaoDan[] bullets = (MinaPaoDan[])v[4];
            if ((byte)v[3] != bullets.Length || bullets.Length == 0)
            {
                Error(session, "c3", LOCAL_ERROR_CODE.EC_Paodan_NO);
                return;
            }
            if (!GunValueAllowed(player, value))
            {
                Error(session, "c3", LOCAL_ERROR_CODE.EC_Paovalue_ERROR);
                return;
            }
            long cost = (long)value * bullets.Length;
            if (player.Coins < cost)
            {
                Error(session, "c3", LOCAL_ERROR_CODE.EC_Jinbi_NotEnough);
                return;
            }
            player.Coins -= cost;
            foreach (MinaPaoDan bullet in bullets)
            {
                // a piercing (battery 2) bullet may hit two fish
                player.Bullets[bullet.paodanid] = new Bullet { Value = value, HitsLeft = player.Weapon == 2 ? 2 : 1 };
            }

            MsgEntityFapaoOwn own = new MsgEntityFapaoOwn();
            own.jinbishu = player.Coins;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_FAPAO_OWN, own, null);
            MsgEntityFapaoOther other = new MsgEntityFapaoOther();
            other.zuoweihao = player.Seat;
            other.jinbishu = player.Coins;
            other.paovalue = value;
            other.paodans = bullets;
            other.paodannum = (byte)bullets.Length;
            other.lockfish = (int)v[5];
            ToOthers(player.Desk, session, MSGENTITY_TYPE.MSGENTITY_TYPE_FAPAO_OTHER, other);
        }

        // A gun value of the table, no higher than the battery's force level allows (its level offset is its type).
        static bool GunValueAllowed(Player player, int value)
        {
            int index = Array.IndexOf(s_gunValues, value);
            return index >= 0 && index <= player.Weapons[player.Weapon] + player.Weapon + 1;
        }

        // (desk, seat, bullet, count, MinaFish[] hit, exp percent, max hits, MinaFish[] bomb): the server's rule: a fish dies
        // once the gun value it has taken reaches half its odds times the smallest gun value (at the smallest gun, a fish of odds
        // 10 takes five hits); each dead fish pays its odds times the gun value of the bullet that killed it.
        void FishDead(Session session, object[] v)
        {
            if (session.Player == null || session.Player.Desk == null)
            {
                return;     // a hit that trails the player's leaving
            }
            if (!Seated(session, "c4", (int)v[0], (byte)v[1]))
            {
                return;
            }
            Player player = session.Player;
            Desk desk = player.Desk;
            Bullet bullet;
            if (!player.Bullets.TryGetValue((int)v[2], out bullet))
            {
                return;     // not fired, or spent: a stale hit
            }
            if (--bullet.HitsLeft <= 0)
            {
                player.Bullets.Remove((int)v[2]);
            }
            MinaFish[] hit = (MinaFish[])v[4];
            int expPercent = Math.Min(Math.Max((int)v[5], 100), 110);
            List<MinaFish> dead = new List<MinaFish>();
            long won = 0;
            int exp = 0;
            for (int i = 0; i < Math.Min((byte)v[3], hit.Length); i++)
            {
                Fish fish = FindFish(desk, hit[i]);
                if (fish == null)
                {
                    continue;
                }
                fish.Taken += bullet.Value;
                if (fish.Taken * 2 < fish.Odds * MinGunValue)
                {
                    continue;
                }
                desk.Fish.Remove(hit[i].nFishid);
                if (desk.TideEnd != DateTime.MaxValue && (hit[i].nFishid - desk.TideFrom + 10000) % 10000 < TideIds)
                {
                    desk.TideCaught.Add(hit[i].nFishid);
                }
                MinaFish caught = new MinaFish();
                caught.nFishid = hit[i].nFishid;
                caught.nFishType = hit[i].nFishType;
                caught.nFishSmallType = fish.Type;
                caught.njinbiBeilv = fish.Odds;
                dead.Add(caught);
                won += (long)fish.Odds * bullet.Value * fish.Count;
                exp += fish.Odds * fish.Count * expPercent / 100;
            }
            if (dead.Count == 0)
            {
                return;
            }
            player.Coins += won;

            MsgEntityFishDeadOwn own = new MsgEntityFishDeadOwn();
            own.paovalue = bullet.Value;
            own.jinbishu = player.Coins;
            own.addjinbi = (int)won;
            own.fishdeadnum = (byte)dead.Count;
            own.fishes = dead.ToArray();
            own.jingyanbeishu = expPercent;
            own.zhadanfishes = new MinaFish[0];
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_FISHDEAD_OWN, own, null);
            MsgEntityFishDeadOther other = new MsgEntityFishDeadOther();
            other.zuoweihao = player.Seat;
            other.paovalue = bullet.Value;
            other.jinbishu = player.Coins;
            other.addjinbi = (int)won;
            other.fishdeadnum = (byte)dead.Count;
            other.fishes = dead.ToArray();
            other.jingyanbeishu = expPercent;
            other.zhadanfishes = new MinaFish[0];
            ToOthers(desk, session, MSGENTITY_TYPE.MSGENTITY_TYPE_FISHDEAD_OTHER, other);

            // experience: a level each (level + 1) * 100
            int level = player.Level;
            player.Exp += exp;
            while (player.Exp >= (player.Level + 1) * 100)
            {
                player.Exp -= (player.Level + 1) * 100;
                player.Level++;
            }
            UserData(session, 2, player.Exp, (player.Level + 1) * 100);
            if (player.Level != level)
            {
                UserData(session, 3, player.Level, 0);
            }
        }

        // The living fish a hit names: a pushed fish (a chain by its first id), or one of the running tide's fish.
        Fish FindFish(Desk desk, MinaFish hit)
        {
            Fish fish;
            if (desk.Fish.TryGetValue(hit.nFishid, out fish))
            {
                return fish;
            }
            if (desk.TideEnd == DateTime.MaxValue || (hit.nFishid - desk.TideFrom + 10000) % 10000 >= TideIds || desk.TideCaught.Contains(hit.nFishid)
                || hit.nFishSmallType < 0 || hit.nFishSmallType >= s_odds.Length)
            {
                return null;
            }
            // the fifth scenery's tide fish are worth half (as tideFishManager counts them)
            fish = new Fish { Type = hit.nFishSmallType, Odds = s_odds[hit.nFishSmallType] / (desk.Scene == 4 ? 2 : 1), Gone = desk.TideEnd };
            desk.Fish[hit.nFishid] = fish;
            return fish;
        }

        // (desk): back to the lobby; the others see the seat empty
        void QuitDesk(Session session, object[] v)
        {
            if (Seated(session, "c5", (int)v[0], session.Player != null ? session.Player.Seat : 0))
            {
                Leave(session);
            }
        }

        bool Seated(Session session, string key, int desk, int seat)
        {
            Player player = session.Player;
            if (player == null || player.Desk == null || player.Desk.Seats[player.Seat] != session)
            {
                Error(session, key, LOCAL_ERROR_CODE.EC_Zhuohao_ERROR);
                return false;
            }
            if (player.Desk.Id != desk || player.Seat != seat)
            {
                Error(session, key, LOCAL_ERROR_CODE.EC_ZhuohaoZuoweihao_NotSame);
                return false;
            }
            return true;
        }

        void Leave(Session session)
        {
            Player player = session.Player;
            if (player == null || player.Desk == null)
            {
                return;
            }
            Desk desk = player.Desk;
            Vacate(desk, Array.IndexOf(desk.Seats, session));
            player.Desk = null;
            player.InDesk = false;
        }

        void Vacate(Desk desk, int seat)
        {
            if (seat < 0)
            {
                return;
            }
            Session session = desk.Seats[seat];
            desk.Seats[seat] = null;
            MsgEntityQuit quit = new MsgEntityQuit();
            quit.zuoweihao = (byte)seat;
            quit.userid = session.Player != null ? session.Player.Id : -1;
            ToOthers(desk, session, MSGENTITY_TYPE.MSGENTITY_TYPE_QUIT, quit);
            if (Array.TrueForAll(desk.Seats, s => s == null))
            {
                m_desks.Remove(desk);
            }
        }

        // Every desk's clock: seats whose connection is gone are freed; fish are pushed while nobody has a tide; tides start and end.
        void Tick()
        {
            DateTime now = DateTime.UtcNow;
            foreach (Desk desk in m_desks.ToArray())
            {
                for (int i = 0; i < 4; i++)
                {
                    Session s = desk.Seats[i];
                    if (s != null && (!m_sessions.Contains(s) || s.Player == null || s.Player.Desk != desk))
                    {
                        Vacate(desk, i);
                    }
                }
                if (!Array.Exists(desk.Seats, s => s != null && s.Player.InDesk))
                {
                    continue;
                }
                foreach (KeyValuePair<int, Fish> fish in new List<KeyValuePair<int, Fish>>(desk.Fish))
                {
                    if (fish.Value.Gone < now)
                    {
                        desk.Fish.Remove(fish.Key);
                    }
                }
                if (desk.TideEnd != DateTime.MaxValue)
                {
                    if (now >= desk.TideEnd)
                    {
                        desk.TideEnd = DateTime.MaxValue;
                        desk.NextTide = now.AddSeconds(TideEvery);
                        desk.NextFish = now;
                        ToReady(desk, session => UserData(session, 10, 0, 0));
                    }
                }
                else if (now >= desk.NextTide)
                {
                    // the clients clear their fish and spawn the tide's own, numbered from TideFrom
                    desk.Fish.Clear();
                    desk.TideCaught.Clear();
                    desk.TideFrom = desk.NextFishId;
                    desk.NextFishId = (desk.NextFishId + TideIds) % 10000;
                    desk.TideEnd = now.AddSeconds(TideFor);
                    int tide = desk.Tides++ % 4;
                    ToReady(desk, session => UserData(session, 9, tide, desk.TideFrom));
                }
                else if (now >= desk.NextFish)
                {
                    desk.NextFish = now.AddSeconds(FishEvery);
                    MsgEntityNewFish fish = NewFish(desk, now);
                    ToReady(desk, session => session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_NEWFISH, fish, null));
                }
            }
        }

        // The next fish of a desk, in rounds of ten: a big fish first, groups of little fish on a group path (0..3) third
        // and seventh, a chain sixth, else single fish of the small and middle kinds on the screen-crossing paths (4..63).
        MsgEntityNewFish NewFish(Desk desk, DateTime now)
        {
            int turn = desk.Pushed++, round = turn / 10;
            MsgEntityNewFish push = new MsgEntityNewFish();
            push.fishid = desk.NextFishId;
            push.fishnum = 1;
            push.daojutype = -1;
            push.fishpathtype = (byte)(4 + m_random.Next(60));
            Fish fish = new Fish { Gone = now.AddSeconds(FishLife) };
            if (turn % 10 == 0)
            {
                fish.Type = 18 - round % 6;
            }
            else if (turn % 10 == 3 || turn % 10 == 7)
            {
                int group = round * 2 + turn % 10 / 7;
                fish.Type = group % 6;
                push.fishnum = s_groupSizes[group % s_groupSizes.Length];
                push.fishpathtype = (byte)(group % 4);
            }
            else if (turn % 10 == 6)
            {
                fish.Type = 6 + round % 7;
                fish.Count = 3;
                push.fishtype = 24;
            }
            else
            {
                fish.Type = turn * 5 % 13;
            }
            fish.Odds = s_odds[fish.Type];
            if (push.fishtype != 24)
            {
                push.fishtype = (byte)fish.Type;
            }
            push.fishsmalltype = fish.Type;
            push.basebeilv = fish.Odds;
            for (int i = 0; i < push.fishnum; i++)
            {
                // a group is as many fish, a chain one fish of three, by its first id
                desk.Fish[(push.fishid + i) % 10000] = push.fishnum > 1
                    ? new Fish { Type = fish.Type, Odds = fish.Odds, Gone = fish.Gone } : fish;
            }
            desk.NextFishId = (desk.NextFishId + push.fishnum + (fish.Count - 1)) % 10000;
            return push;
        }

        IEnumerable<Session> Others(Desk desk, Session session)
        {
            foreach (Session s in desk.Seats)
            {
                if (s != null && s != session)
                {
                    yield return s;
                }
            }
        }

        void ToOthers(Desk desk, Session session, MSGENTITY_TYPE type, object entity)
        {
            foreach (Session s in Others(desk, session))
            {
                s.Reply(type, entity, null);
            }
        }

        static void ToReady(Desk desk, Action<Session> send)
        {
            foreach (Session s in desk.Seats)
            {
                if (s != null && s.Player.InDesk)
                {
                    send(s);
                }
            }
        }

        // gameConfig.userInfoChangeType: to the player, and the same change of its seat to the others at its desk
        void UserData(Session session, int type, long param1, int param2)
        {
            MsgEntityUserData own = new MsgEntityUserData();
            own.type = type;
            own.param1 = param1;
            own.param2 = param2;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_USERDATA_OWN, own, null);
            if (type > 3)
            {
                return;
            }
            MsgEntityUserDataOther other = new MsgEntityUserDataOther();
            other.zuoweihao = session.Player.Seat;
            other.type = type;
            other.param1 = param1;
            other.param2 = param2;
            ToOthers(session.Player.Desk, session, MSGENTITY_TYPE.MSGENTITY_TYPE_USERDATA_OTHER, other);
        }

        static MinaUser User(Player player)
        {
            MinaUser user = new MinaUser();
            user.userid = player.Id;
            user.strNickName = player.Nick;
            user.jinbi = player.Coins;
            user.zuanshi = player.Diamonds;
            user.userlevel = player.Level;
            user.jingyan = player.Exp;
            user.maxjingyan = (player.Level + 1) * 100;
            user.phonenum = player.Account ?? "";
            return user;
        }

        static MinaUserOfDesk UserOfDesk(Player player)
        {
            MinaUserOfDesk seat = new MinaUserOfDesk();
            seat.zuoweihao = player.Seat;
            seat.weapontype = player.Weapon;
            seat.weaponforcetypelevel = player.Weapons[player.Weapon];
            return seat;
        }
    }
}
