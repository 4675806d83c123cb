// Stand-in for the game's (Java) server, the lobby keys: profile, avatar, daily login award, ranks, and the rooms' open states.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MileZa.Net;
using sg.gf.mina.Entity;

namespace GameServer
{
    partial class Player
    {
        public int Avatar;          // 0-8
        public int Sex;             // 0 male, 1 female
        public string Phone;        // the profile's phone number (none: the login shows the bound account)
        public DateTime AwardDay;   // the day the login award was last taken
        public int AwardDays;       // the index in LoginAwards of the award taken that day
    }

    public partial class Server
    {
        // Coins of the login award on the 1st to the 7th day in a row (the client shows the same table).
        static readonly int[] LoginAwards = { 30, 50, 80, 100, 150, 180, 200 };
        const int Avatars = 9;
        const int RankRows = 20;

        // Open (1) or closed (0), by room.
        readonly int[] m_sceneStates = { 1, 1, 1, 1, 1 };

        partial void AddLobbyKeys()
        {
            m_handlers["c23"] = ModifyImage;
            m_handlers["c24"] = ModifyInfo;
            m_handlers["c6"] = GetAward;
            m_handlers["c41"] = Rank;
        }

        // Opens or closes a room; everybody logged in is told.
        public void SetSceneState(int scene, int state)
        {
            lock (m_lock)
            {
                m_sceneStates[scene] = state;
                foreach (Session session in m_sessions)
                {
                    if (session.Player != null)
                    {
                        SendSceneState(session);
                    }
                }
            }
        }

        // What the login reply holds of the lobby's part, and the rooms' states.
        void LobbyLogin(Session session, Player player, MsgEntityLogin login)
        {
            login.user.imageindex = player.Avatar;
            login.user.sex = player.Sex;
            if (!string.IsNullOrEmpty(player.Phone))
            {
                login.user.phonenum = player.Phone;
            }
            int day = AwardDay(player);
            if (day >= 0)
            {
                MinaAward award = new MinaAward();
                award.awardid = day + 1;
                award.type = 0;
                award.param1 = day;
                login.awards = new[] { award };
            }
            login.awardCount = login.awards.Length;
            SendSceneState(session);
        }

        void SendSceneState(Session session)
        {
            Hashtable extras = new Hashtable();
            extras["SceneState"] = (int[])m_sceneStates.Clone();
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SceneState, null, extras);
        }

        // The index of the login award the player may take today (the day after the last one, or the first), or -1 once taken.
        static int AwardDay(Player player)
        {
            DateTime today = DateTime.Today;
            if (player.AwardDay == today)
            {
                return -1;
            }
            return player.AwardDay == today.AddDays(-1) ? (player.AwardDays + 1) % LoginAwards.Length : 0;
        }

        // (image index)
        void ModifyImage(Session session, object[] v)
        {
            int image = (int)v[0];
            if (session.Player == null || image < 0 || image >= Avatars)
            {
                Error(session, "c23", LOCAL_ERROR_CODE.EC_ImageIndex_ERROR);
                return;
            }
            session.Player.Avatar = image;
            MsgEntityModifyImageindex reply = new MsgEntityModifyImageindex();
            reply.imageindex = image;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_ModifyImageindex, reply, null);
        }

        // (nickname, sex, phone): a nickname of 4-12 characters, sex 0 or 1, an 11-digit phone number or none
        void ModifyInfo(Session session, object[] v)
        {
            string nick = (string)v[0], phone = (string)v[2];
            int sex = (int)v[1];
            if (session.Player == null || nick == null || nick.Length < 4 || nick.Length > 12)
            {
                Error(session, "c24", LOCAL_ERROR_CODE.EC_NickName_ERROR);
                return;
            }
            if (sex != 0 && sex != 1)
            {
                Error(session, "c24", LOCAL_ERROR_CODE.EC_SEX_ERROR);
                return;
            }
            if (!string.IsNullOrEmpty(phone) && (phone.Length != 11 || !phone.All(char.IsDigit)))
            {
                Error(session, "c24", LOCAL_ERROR_CODE.EC_Phonenum_ERROR);
                return;
            }
            Player player = session.Player;
            player.Nick = nick;
            player.Sex = sex;
            player.Phone = phone;
            MsgEntityModifyPersonalInfo reply = new MsgEntityModifyPersonalInfo();
            reply.nickname = nick;
            reply.sex = sex;
            reply.phonenum = phone;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_ModifyPersonalInfo, reply, null);
        }

        // (MinaAward): today's login award, once a day; the coins are added
        void GetAward(Session session, object[] v)
        {
            MinaAward award = (MinaAward)v[0];
            Player player = session.Player;
            int day = player == null ? -1 : AwardDay(player);
            if (day < 0 || award == null || award.type != 0 || award.awardid != day + 1 || award.param1 != day)
            {
                Error(session, "c6", LOCAL_ERROR_CODE.EC_AwardData_ERROR);
                return;
            }
            player.AwardDay = DateTime.Today;
            player.AwardDays = day;
            player.Coins += LoginAwards[day];
            MsgEntityUserData coins = new MsgEntityUserData();
            coins.type = 0;     // gameConfig.userInfoChangeType.CoinChanged
            coins.param1 = player.Coins;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_USERDATA_OWN, coins, null);
            MsgEntityGetawardOK ok = new MsgEntityGetawardOK();
            ok.award = award;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_GETAWARDOK, ok, null);
        }

        // (rank type: 0 strength, by level and experience; 1 coins): the first 20 players
        void Rank(Session session, object[] v)
        {
            int type = (int)v[0];
            Func<Player, long> key;
            if (type == 0)
            {
                key = p => (long)p.Level << 32 | (uint)p.Exp;
            }
            else if (type == 1)
            {
                key = p => p.Coins;
            }
            else
            {
                Error(session, "c41", LOCAL_ERROR_CODE.EC_Param_Cont_ERROR);
                return;
            }
            List<Player> players = m_guests.Values.Concat(m_accounts.Values).Concat(m_webPlayers.Values).Distinct()
                .OrderByDescending(key).ThenBy(p => p.Id).Take(RankRows).ToList();
            NetRankVO[] ranks = new NetRankVO[players.Count];
            for (int i = 0; i < ranks.Length; i++)
            {
                ranks[i] = new NetRankVO();
                ranks[i].userId = players[i].Id;
                ranks[i].name = players[i].Nick;
                ranks[i].icon = players[i].Avatar.ToString();
                ranks[i].rank = i + 1;
                ranks[i].num = type == 0 ? players[i].Level + 1 : players[i].Coins;
            }
            Hashtable extras = new Hashtable();
            extras["index"] = type;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_Rank, ranks, extras);
        }
    }
}
