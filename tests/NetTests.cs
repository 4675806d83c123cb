/*
 * Exercises the game's NetMgr singleton over a real loopback socket. Each connection test starts a
 * server on port 0, points StartNet at the port it reports, and waits for replies through Next,
 * which polls the received-message queue for one type and hands back its Hashtable. Connect first
 * checks the handshake: a connect result and acceptable version info. The tests only send requests
 * after that, so their replies are not mixed with the handshake. The last two tests touch only
 * local order storage and the crypto helper, not the network.
 */
extern alias server;
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MileZa.Net;
using Xunit;
using Server = server::GameServer.Server;

namespace Tests
{
    // The game's NetMgr against the stand-in server on a free loopback port.
    [Collection("NetMgr")]
    public class NetTests
    {
        // The next message of that type the game would read, within 5 s (the server's pushes in between are passed over).
        static Hashtable Next(MSGENTITY_TYPE type)
        {
            Hashtable table = null;
            // 500 polls with a 10 ms pause after each give the roughly five-second budget. The
            // pause follows every poll, even one that returned a message, so a burst of pushes is
            // read at one message per 10 ms.
            for (int i = 0; i < 500; i++)
            {
                if (NetMgr.GetSingletonPtr().GetOneNetRecvData(ref table) && (MSGENTITY_TYPE)table["type"] == type)
                {
                    return table;
                }
                Thread.Sleep(10);
            }
            throw new TimeoutException("no " + type);
        }

        static Server Connect(StringWriter log, string device)
        {
            // Port 0 lets the system pick a free port, which StartNet then reads back from
            // server.Port.
            Server server = new Server(0, Server.DefaultVersion, log);
            server.Start();
            NetMgr.GetSingletonPtr().StartNet(device, "127.0.0.1", server.Port);
            // A result of 0 is the successful connect; StoppedServerIsReportedAsADrop expects 2
            // for a dropped link.
            Assert.Equal(0, ((MsgEntityConnect)Next(MSGENTITY_TYPE.MSGENTITY_TYPE_CONNECT)["obj"]).result);
            Hashtable ver = Next(MSGENTITY_TYPE.MSGENTITY_TYPE_VerInfo);
            Assert.True((int)ver["aVer"] <= 40005 && (int)ver["aUiTag"] >= 2);
            return server;
        }

        [Fact]
        public void GuestLoginIsAnsweredAndTheDeviceThenLogsInOnItsOwn()
        {
            NetMgr net = NetMgr.GetSingletonPtr();
            // The using block disposes the server when the test ends, whether it passes or throws.
            using (Connect(new StringWriter(), "device-a"))
            {
                net.SendClientInfo("device-a", "a03");
                // A device the server has not seen gets AutoLoginFaild, so the explicit SendLogin
                // below is what creates the guest.
                Next(MSGENTITY_TYPE.MSGENTITY_TYPE_AutoLoginFaild);
                net.SendLogin();
                MsgEntityLogin login = (MsgEntityLogin)Next(MSGENTITY_TYPE.MSGENTITY_TYPE_LOGIN)["obj"];
                // A guest's nickname is "Guest" plus its user id, for example id 7 gives "Guest7".
                Assert.Equal("Guest" + login.user.userid, login.user.strNickName);
                Assert.Equal(0, login.weaponforceinfo[0]);
                Assert.Equal(4, login.daojus.Length);
                // Sending the same device's client info again must log it straight in as the same
                // user, with no SendLogin.
                net.SendClientInfo("device-a", "a03");
                Assert.Equal(login.user.userid, ((MsgEntityLogin)Next(MSGENTITY_TYPE.MSGENTITY_TYPE_LOGIN)["obj"]).user.userid);
            }
        }

        [Fact]
        public void RegisteredAccountLogsInAndAWrongPasswordIsRefused()
        {
            NetMgr net = NetMgr.GetSingletonPtr();
            StringWriter log = new StringWriter();
            using (Connect(log, "device-b"))
            {
                net.SendGetSMS("13800000000");
                Assert.Equal(1, (int)Next(MSGENTITY_TYPE.MSGENTITY_TYPE_SynGetSMS)["result"]);
                // The server writes the SMS code to its log, so the test reads it back from there
                // by regex group 1.
                string code = Regex.Match(log.ToString(), @"SMS code for 13800000000: (\d+)").Groups[1].Value;
                net.SendRegNORDETIALogin("13800000000", "secret", code);
                MsgEntityLogin login = (MsgEntityLogin)Next(MSGENTITY_TYPE.MSGENTITY_TYPE_LOGIN)["obj"];
                Assert.Equal(1, login.isBind);

                net.SendNORDETIALogin("13800000000", "secret");
                Assert.Equal(login.user.userid, ((MsgEntityLogin)Next(MSGENTITY_TYPE.MSGENTITY_TYPE_LOGIN)["obj"]).user.userid);
                net.SendNORDETIALogin("13800000000", "wrong");
                MsgEntityException ex = (MsgEntityException)Next(MSGENTITY_TYPE.MSGENTITY_TYPE_EXCEPTION)["obj"];
                // A wrong password comes back as an exception message, not as a login with an
                // error field.
                Assert.Equal((byte)LOCAL_ERROR_CODE.EC_Login_2, ex.type);
            }
        }

        [Fact]
        public void StoppedServerIsReportedAsADrop()
        {
            // The server is not in a using block because the test stops it itself to provoke the
            // drop.
            Server server = Connect(new StringWriter(), "device-c");
            server.Stop();
            Assert.Equal(2, ((MsgEntityConnect)Next(MSGENTITY_TYPE.MSGENTITY_TYPE_CONNECT)["obj"]).result);
            Assert.False(NetMgr.GetSingletonPtr().GetNetConnect());
        }

        [Fact]
        public void SavedIosOrderReadsBack()
        {
            LocalDataMgr data = LocalDataMgr.GetInstance(Path.GetTempPath());
            string uid = data.AddIosPendingOrder(1001, "receipt-1");
            Assert.Contains(data.GetIosPendingOrders(), o => o.uid == uid && o.userId == 1001 && o.receipt == "receipt-1");
            data.RemoveIosPendingOrders(new[] { uid });
            Assert.DoesNotContain(data.GetIosPendingOrders(), o => o.uid == uid);
        }

        [Fact]
        public void EachEncryptionOfASavedOrderDiffersAndReadsBack()
        {
            // Two encryptions of the same text must differ yet both decrypt to it, so equal saved
            // orders cannot be matched by comparing their stored strings.
            SymmetricCryptoHelper<RijndaelManaged> crypto = new SymmetricCryptoHelper<RijndaelManaged>();
            crypto.init(Encoding.UTF8.GetBytes("YOUR_16BYTE_KEY!"));
            string first = crypto.Encrypt("1001|receipt-1");
            string second = crypto.Encrypt("1001|receipt-1");

            Assert.NotEqual(first, second);
            Assert.Equal("1001|receipt-1", crypto.Decrypt(first));
            Assert.Equal("1001|receipt-1", crypto.Decrypt(second));
        }
    }
}
