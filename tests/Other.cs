using System;
using System.Collections;
using System.Threading;
using MileZa.Net;
using sg.gf.mina.Entity;

namespace Tests
{
    // Another player: the game's own NetMgr in this process, as another device, logged in as its guest.
    sealed class Other : IDisposable
    {
        public readonly NetMgr Net = NetMgr.GetSingletonPtr();
        public MsgEntityInDeskOwn Desk;

        public Other(Play play, string device)
        {
            Net.StartNet(device, "127.0.0.1", play.Server.Port);
            Next(MSGENTITY_TYPE.MSGENTITY_TYPE_CONNECT);
            Net.SendClientInfo(device, "a03");
            Net.SendLogin();
            Next(MSGENTITY_TYPE.MSGENTITY_TYPE_LOGIN);
        }

        // A seat at a desk of the first scenery, with battery 0; its fish start coming.
        public MsgEntityInDeskOwn Sit()
        {
            Net.SendInDesk(0, 0);
            Desk = Next<MsgEntityInDeskOwn>(MSGENTITY_TYPE.MSGENTITY_TYPE_INDESKOWN);
            Net.SendInDeskOk(Desk.zhuohao, Desk.userofdesk.zuoweihao);
            return Desk;
        }

        public Other Seated()
        {
            Sit();
            return this;
        }

        public void Fire(MsgEntityInDeskOwn desk, int bullet, int gunValue, float angle = 0f)
        {
            Net.SendFaPao(desk.zhuohao, desk.userofdesk.zuoweihao, gunValue, 1, new[] { new MinaPaoDan { paodanid = bullet, fPosition = angle } }, 0);
        }

        // The next message of that type within 10 s, the others passed over.
        public Hashtable Next(MSGENTITY_TYPE type)
        {
            Hashtable table = null;
            for (int i = 0; i < 1000; i++)
            {
                while (Net.GetOneNetRecvData(ref table))
                    if ((MSGENTITY_TYPE)table["type"] == type)
                        return table;
                Thread.Sleep(10);
            }
            throw new TimeoutException("no " + type);
        }

        public T Next<T>(MSGENTITY_TYPE type)
        {
            return (T)Next(type)["obj"];
        }

        // The last of the next n messages of that type.
        public Hashtable Last(MSGENTITY_TYPE type, int n)
        {
            Hashtable table = null;
            for (int i = 0; i < n; i++)
                table = Next(type);
            return table;
        }

        public byte Error()
        {
            return Next<MsgEntityException>(MSGENTITY_TYPE.MSGENTITY_TYPE_EXCEPTION).type;
        }

        public void Dispose()
        {
            Net.StopNet();
        }
    }
}
