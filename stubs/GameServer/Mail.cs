// Stand-in for the game's (Java) server, the mail keys: each player's mailbox and bag (items), gifts between players by
// mailbox id, selling items for coins, redeem codes.
using System;
using System.Collections;
using System.Collections.Generic;
using MileZa.Net;
using sg.gf.mina.Entity;

namespace GameServer
{
    // A mail as the server keeps it; status 0 unread, 1 read, 2 attachments taken (as the client reads it).
    class ServerMail
    {
        public int Id;
        public byte Status;
        public short Type;          // 0 from a player, 1 from the system
        public string Sender;
        public string Title;
        public string Content;
        public string Time;
        public int[][] Attachment;  // [item id, count] pairs, or null
    }

    partial class Player
    {
        List<ServerMail> m_mails;
        int m_nextMailId = 1;
        public readonly Dictionary<int, int> Items = new Dictionary<int, int>();    // count by item id
        public readonly HashSet<string> Redeemed = new HashSet<string>();

        // A new player's mailbox holds a welcome and a starter gift.
        public List<ServerMail> Mails
        {
            get
            {
                if (m_mails == null)
                {
                    m_mails = new List<ServerMail>();
                    AddMail(1, "系统", "欢迎", "欢迎来到捕鱼世界，祝您满载而归！", null);
                    AddMail(1, "系统", "新手礼包", "送您一份新手礼包：", new[] { new[] { 21, 2 }, new[] { 22, 1 }, new[] { 41, 3 }, new[] { 42, 1 } });
                }
                return m_mails;
            }
        }

        public ServerMail AddMail(short type, string sender, string title, string content, int[][] attachment)
        {
            ServerMail mail = new ServerMail();
            mail.Id = m_nextMailId++;
            mail.Type = type;
            mail.Sender = sender;
            mail.Title = title;
            mail.Content = content;
            mail.Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            mail.Attachment = attachment;
            Mails.Add(mail);
            return mail;
        }

        public ServerMail FindMail(int id)
        {
            return Mails.Find(m => m.Id == id);
        }

        public int ItemCount(int id)
        {
            int count;
            Items.TryGetValue(id, out count);
            return count;
        }
    }

    // A code the operators handed out: its password, how many more times it can be redeemed, and what it gives.
    class RedeemCode
    {
        public string Password;
        public int UsesLeft;
        public int[][] Items;
    }

    public partial class Server
    {
        // the results the client reads (emMailAttachment, emItemMsgResult)
        const int MailFail = 0, MailSuccess = 1, MailNoItem = 2, MailGetAlready = 4;
        const int ItemFail = 0, ItemSuccess = 1, ItemNotExist = 2, ItemNotEnough = 3;
        const byte MailUnread = 0, MailRead = 1, MailTaken = 2;

        // The bag's items (item.csv's, but pearls, which the exchange keeps) and the coins one of them sells for
        // (item.csv's Sell, in units of 10000 coins).
        static readonly Dictionary<int, long> s_items = new Dictionary<int, long>
        {
            { 21, 10000 }, { 22, 20000 }, { 41, 5000 }, { 42, 10000 }, { 43, 20000 }, { 44, 50000 }, { 45, 100000 },
        };

        readonly Dictionary<string, RedeemCode> m_redeemCodes = new Dictionary<string, RedeemCode>
        {
            { "FISH2016", new RedeemCode { Password = "888888", UsesLeft = 100, Items = new[] { new[] { 41, 2 } } } },
            { "FISH2015", new RedeemCode { Password = "888888", UsesLeft = 0, Items = new[] { new[] { 41, 2 } } } },
        };

        partial void AddMailKeys()
        {
            m_handlers["c44"] = QueryMails;
            m_handlers["c45"] = ReadMail;
            m_handlers["c46"] = DeleteMail;
            m_handlers["c47"] = GetAttachment;
            m_handlers["c48"] = FreeGive;
            m_handlers["c49"] = SellItem;
            m_handlers["c51"] = QueryUserByMailId;
            m_handlers["c58"] = Redeem;
        }

        // (): the player's mails
        void QueryMails(Session session, object[] v)
        {
            List<NetMsgVO> mails = new List<NetMsgVO>();
            foreach (ServerMail mail in session.Player.Mails)
            {
                NetMsgVO vo = new NetMsgVO();
                vo.custMsgId = mail.Id;
                vo.status = mail.Status;
                vo.type = mail.Type;
                vo.sender = mail.Sender;
                vo.title = mail.Title;
                vo.content = mail.Content;
                vo.crtTime = mail.Time;
                vo.attachment = mail.Attachment;
                mails.Add(vo);
            }
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynMailData, mails.ToArray(), null);
        }

        // (mail id): read, no answer
        void ReadMail(Session session, object[] v)
        {
            ServerMail mail = session.Player.FindMail((int)v[0]);
            if (mail != null && mail.Status == MailUnread)
            {
                mail.Status = MailRead;
            }
        }

        // (mail id): no answer
        void DeleteMail(Session session, object[] v)
        {
            session.Player.Mails.RemoveAll(m => m.Id == (int)v[0]);
        }

        // (mail id, 0 take | 1 take and delete): the attached items go into the bag
        void GetAttachment(Session session, object[] v)
        {
            Player player = session.Player;
            ServerMail mail = player.FindMail((int)v[0]);
            int result;
            if (mail == null)
            {
                result = MailFail;
            }
            else if (mail.Attachment == null || mail.Attachment.Length == 0)
            {
                result = MailNoItem;
            }
            else if (mail.Status == MailTaken)
            {
                result = MailGetAlready;
            }
            else
            {
                mail.Status = MailTaken;
                List<int> ids = new List<int>();
                foreach (int[] item in mail.Attachment)
                {
                    player.Items[item[0]] = player.ItemCount(item[0]) + item[1];
                    ids.Add(item[0]);
                }
                if ((int)v[1] == 1)
                {
                    player.Mails.Remove(mail);
                }
                SendItems(session, ids);
                result = MailSuccess;
            }
            Hashtable extras = new Hashtable();
            extras["result"] = result;
            extras["id"] = (int)v[0];
            extras["state"] = mail != null ? (int)mail.Status : 0;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynGetMailAttachment, null, extras);
        }

        // (mailbox id): who it is
        void QueryUserByMailId(Session session, object[] v)
        {
            Player to = FindMailbox((int)v[0]);
            if (to == null)
            {
                Error(session, "c51", LOCAL_ERROR_CODE.EC_NoUser);
                return;
            }
            Hashtable extras = new Hashtable();
            extras["mailid"] = to.Id;
            extras["jjhid"] = to.Id;
            extras["nick"] = to.Nick;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynUseInfoByMailID, null, extras);
        }

        // (mailbox id, item ids, counts): the items leave the bag and reach the other player in a mail
        void FreeGive(Session session, object[] v)
        {
            Player player = session.Player;
            Player to = FindMailbox((int)v[0]);
            int[] ids = (int[])v[1], nums = (int[])v[2];
            int result = ItemSuccess;
            if (to == null || ids.Length == 0 || ids.Length != nums.Length)
            {
                result = ItemFail;
            }
            for (int i = 0; i < ids.Length && result == ItemSuccess; i++)
            {
                if (player.ItemCount(ids[i]) <= 0)
                {
                    result = ItemNotExist;
                }
                else if (nums[i] <= 0 || player.ItemCount(ids[i]) < nums[i])
                {
                    result = ItemNotEnough;
                }
            }
            if (result == ItemSuccess)
            {
                int[][] attachment = new int[ids.Length][];
                for (int i = 0; i < ids.Length; i++)
                {
                    player.Items[ids[i]] -= nums[i];
                    attachment[i] = new[] { ids[i], nums[i] };
                }
                to.AddMail(0, player.Nick, "好友赠送", player.Nick + "（邮箱ID：m" + player.Id + "）送给您：", attachment);
                SendItems(session, ids);
            }
            Hashtable extras = new Hashtable();
            extras["result"] = result;
            extras["level"] = 0;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynItemFreeGive, null, extras);
        }

        // (item id, count): sold at its price
        void SellItem(Session session, object[] v)
        {
            Player player = session.Player;
            int id = (int)v[0], num = (int)v[1];
            long price;
            int result;
            if (player.ItemCount(id) <= 0)
            {
                result = ItemNotExist;
            }
            else if (num <= 0 || player.ItemCount(id) < num)
            {
                result = ItemNotEnough;
            }
            else if (!s_items.TryGetValue(id, out price))
            {
                result = ItemFail;
            }
            else
            {
                player.Items[id] -= num;
                player.Coins += price * num;
                SendItems(session, new[] { id });
                MsgEntityUserData coins = new MsgEntityUserData();
                coins.type = 0;     // userInfoChangeType.CoinChanged
                coins.param1 = player.Coins;
                session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_USERDATA_OWN, coins, null);
                result = ItemSuccess;
            }
            Hashtable extras = new Hashtable();
            extras["result"] = result;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynSellItem, null, extras);
        }

        // (code, password): 1 redeemed (its items go into the bag), 2 no such code, 3 used up, 4 this player has redeemed it
        void Redeem(Session session, object[] v)
        {
            Player player = session.Player;
            string code = (string)v[0];
            RedeemCode redeem;
            int result;
            if (!m_redeemCodes.TryGetValue(code, out redeem) || redeem.Password != (string)v[1])
            {
                result = 2;
            }
            else if (player.Redeemed.Contains(code))
            {
                result = 4;
            }
            else if (redeem.UsesLeft <= 0)
            {
                result = 3;
            }
            else
            {
                redeem.UsesLeft--;
                player.Redeemed.Add(code);
                List<int> ids = new List<int>();
                foreach (int[] item in redeem.Items)
                {
                    player.Items[item[0]] = player.ItemCount(item[0]) + item[1];
                    ids.Add(item[0]);
                }
                SendItems(session, ids);
                result = 1;
            }
            Hashtable extras = new Hashtable();
            extras["redeemResult"] = result;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynRedeemCode, null, extras);
        }

        // The counts the player now has of these items (absolute), or of every item of the bag when ids is null.
        void SendItems(Session session, IEnumerable<int> ids)
        {
            List<int> items = new List<int>(ids ?? s_items.Keys);
            List<int> nums = items.ConvertAll(id => session.Player.ItemCount(id));
            Hashtable extras = new Hashtable();
            extras["items"] = items.ToArray();
            extras["nums"] = nums.ToArray();
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_SynAddItem, null, extras);
        }

        // The player with this mailbox id (the mailbox id is the player's id).
        Player FindMailbox(int id)
        {
            foreach (Dictionary<string, Player> players in new[] { m_guests, m_accounts, m_webPlayers })
            {
                foreach (Player player in players.Values)
                {
                    if (player.Id == id)
                    {
                        return player;
                    }
                }
            }
            return null;
        }
    }
}
