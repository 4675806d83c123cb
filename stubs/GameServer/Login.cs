// Stand-in for the game's (Java) server, the login keys: devices, guests, phone accounts, SMS codes, binding; players kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using MileZa.Net;
using sg.gf.mina.Entity;

namespace GameServer
{
    // A player as the server keeps it (each area of the game adds its own part).
    partial class Player
    {
        public int Id;
        public string Nick;
        public long Coins = 1000;
        public int Diamonds;
        public int Level;           // from 0 (the game shows level + 1)
        public int Exp;
        public int[] Props = new int[4];
        public int[] Weapons = { 0, -1, -1, -1, -1 };    // force level by weapon type, -1 = not owned
        public string Account;      // the phone account bound to it, or null
        public string Password;     // its MD5
    }

    public partial class Server
    {
        int m_nextId = 1001;
        readonly Dictionary<string, Player> m_guests = new Dictionary<string, Player>();         // by device
        readonly Dictionary<string, Player> m_lastLogin = new Dictionary<string, Player>();      // by device: who logs in on its own
        readonly Dictionary<string, Player> m_accounts = new Dictionary<string, Player>();       // by phone account
        readonly Dictionary<string, Player> m_webPlayers = new Dictionary<string, Player>();     // by web account
        readonly Dictionary<string, string> m_smsCodes = new Dictionary<string, string>();       // by phone
        readonly Dictionary<string, DateTime> m_smsTimes = new Dictionary<string, DateTime>();
        readonly Random m_random = new Random();

        void AddLoginKeys()
        {
            m_handlers["c20"] = ClientInfo;
            m_handlers["c1"] = GuestOrWebLogin;
            m_handlers["c19"] = SdkLogin;
            m_handlers["c21"] = AccountLogin;
            m_handlers["c52"] = GetSms;
            m_handlers["c22"] = Register;
            m_handlers["c25"] = Bind;
            m_handlers["c29"] = RegisterBind;
            m_handlers["c0"] = QuitLogin;
        }

        // (udid, source): a device that logged in before logs in again on its own
        void ClientInfo(Session session, object[] v)
        {
            session.Device = (string)v[0];
            Player player;
            if (m_lastLogin.TryGetValue(session.Device, out player))
            {
                Login(session, player);
            }
            else
            {
                session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_AutoLoginFaild, null, null);
            }
        }

        // (): the device's guest player; (token, casino, user): the web login's player
        void GuestOrWebLogin(Session session, object[] v)
        {
            Player player;
            if (v.Length == 3)
            {
                string token = (string)v[0], casino = (string)v[1], user = (string)v[2];
                if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(casino) || string.IsNullOrEmpty(user))
                {
                    Error(session, "c1", LOCAL_ERROR_CODE.EC_Login_1);
                    return;
                }
                if (!m_webPlayers.TryGetValue(casino + "/" + user, out player))
                {
                    player = NewPlayer(user);
                    m_webPlayers[casino + "/" + user] = player;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(session.Device))
                {
                    Error(session, "c1", LOCAL_ERROR_CODE.EC_MachineUUID_IsNull);
                    return;
                }
                if (!m_guests.TryGetValue(session.Device, out player))
                {
                    player = NewPlayer(null);
                    m_guests[session.Device] = player;
                }
            }
            Login(session, player);
        }

        // (token, login type): the SDKs' sign-in is a stand-in, so no token can be verified
        void SdkLogin(Session session, object[] v)
        {
            Error(session, "c19", LOCAL_ERROR_CODE.EC_WiXin_Unauth);
        }

        // (account, MD5 password)
        void AccountLogin(Session session, object[] v)
        {
            Player player;
            if (!m_accounts.TryGetValue((string)v[0], out player))
            {
                Error(session, "c21", LOCAL_ERROR_CODE.EC_Login_1);
            }
            else if (player.Password != (string)v[1])
            {
                Error(session, "c21", LOCAL_ERROR_CODE.EC_Login_2);
            }
            else
            {
                Login(session, player);
            }
        }

        // (phone): makes a code and "sends" it by printing it; result 1 sent, 2 sent less than 60 s ago, 0 no phone number
        void GetSms(Session session, object[] v)
        {
            string phone = (string)v[0];
            int result;
            DateTime sent;
            if (string.IsNullOrEmpty(phone))
            {
                result = 0;
            }
            else if (m_smsTimes.TryGetValue(phone, out sent) && DateTime.UtcNow - sent < TimeSpan.FromSeconds(60))
            {
                result = 2;
            }
            else
            {
                m_smsCodes[phone] = m_random.Next(100000, 1000000).ToString();
                m_smsTimes[phone] = DateTime.UtcNow;
                m_log.WriteLine("SMS code for " + phone + ": " + m_smsCodes[phone]);
                result = 1;
            }
            Hashtable extras = new Hashtable();
            extras["result"] = result;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynGetSMS, null, extras);
        }

        // (phone, MD5 password, SMS code): a new player with that phone account
        void Register(Session session, object[] v)
        {
            if (!CheckNewAccount(session, "c22", v))
            {
                return;
            }
            Player player = NewPlayer((string)v[0]);
            SetAccount(player, v);
            Login(session, player);
        }

        // (account, MD5 password): binds the account to the player logged in here
        void Bind(Session session, object[] v)
        {
            if (!CheckBind(session, "c25", (string)v[0]))
            {
                return;
            }
            SetAccount(session.Player, v);
            BindOk(session);
        }

        // (phone, MD5 password, SMS code): registers the phone account and binds it to the player logged in here
        void RegisterBind(Session session, object[] v)
        {
            if (!CheckBind(session, "c29", (string)v[0]) || !CheckNewAccount(session, "c29", v))
            {
                return;
            }
            SetAccount(session.Player, v);
            BindOk(session);
        }

        // (): back to the login scene; the device no longer logs in on its own
        void QuitLogin(Session session, object[] v)
        {
            session.Player = null;
            if (session.Device != null)
            {
                m_lastLogin.Remove(session.Device);
            }
        }

        bool CheckNewAccount(Session session, string key, object[] v)
        {
            string phone = (string)v[0], code = (string)v[2];
            string sent;
            if (m_accounts.ContainsKey(phone))
            {
                Error(session, key, LOCAL_ERROR_CODE.EC_Register_Phone_Registered);
                return false;
            }
            if (!m_smsCodes.TryGetValue(phone, out sent))
            {
                Error(session, key, LOCAL_ERROR_CODE.EC_Register_SMS_TimeOut);
                return false;
            }
            if (sent != code)
            {
                Error(session, key, LOCAL_ERROR_CODE.EC_Register_Fail_Try_Again);
                return false;
            }
            m_smsCodes.Remove(phone);
            return true;
        }

        bool CheckBind(Session session, string key, string account)
        {
            if (session.Player == null)
            {
                Error(session, key, LOCAL_ERROR_CODE.EC_GetUserInfo_Faild);
                return false;
            }
            if (session.Player.Account != null || m_accounts.ContainsKey(account))
            {
                Error(session, key, LOCAL_ERROR_CODE.EC_NORDETIABind_Have);
                return false;
            }
            return true;
        }

        void SetAccount(Player player, object[] v)
        {
            player.Account = (string)v[0];
            player.Password = (string)v[1];
            m_accounts[player.Account] = player;
        }

        void BindOk(Session session)
        {
            MsgEntityBindNORDETIA bind = new MsgEntityBindNORDETIA();
            bind.phonenum = session.Player.Account;
            bind.jjhgameid = session.Player.Id;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_BindNORDETIA_OK, bind, null);
        }

        Player NewPlayer(string nick)
        {
            Player player = new Player();
            player.Id = m_nextId++;
            player.Nick = nick ?? "Guest" + player.Id;
            return player;
        }

        void Login(Session session, Player player)
        {
            session.Player = player;
            if (session.Device != null)
            {
                m_lastLogin[session.Device] = player;
            }

            MsgEntityLogin login = new MsgEntityLogin();
            login.user.userid = player.Id;
            login.user.strNickName = player.Nick;
            login.user.jinbi = player.Coins;
            login.user.zuanshi = player.Diamonds;
            login.user.userlevel = player.Level;
            login.user.jingyan = player.Exp;
            login.user.maxjingyan = (player.Level + 1) * 100;
            login.user.paovalue = 1;
            login.user.phonenum = player.Account ?? "";
            login.weaponforceinfo = (int[])player.Weapons.Clone();
            login.daojus = (int[])player.Props.Clone();
            login.awards = new MinaAward[0];
            login.isBind = player.Account != null ? 1 : 0;
            login.jjhgameid = player.Account != null ? player.Id.ToString() : "";
            LobbyLogin(session, player, login);     // the card, the login award, the rooms' states (Lobby.cs)
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_LOGIN, login, null);
            SendItems(session, null);   // the bag (Mail.cs)
        }
    }
}
