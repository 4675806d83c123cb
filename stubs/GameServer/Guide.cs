// Stand-in for the game's (Java) server, the guide key: the state of the new player's guide, as the client reports it.
using MileZa.Net;

namespace GameServer
{
    partial class Player
    {
        public int GuideState;      // 0 not reported yet; 1-4 as NetMgr.SendGuideState names them
    }

    public partial class Server
    {
        partial void AddGuideKeys()
        {
            m_handlers["c56"] = GuideState;
        }

        // (state: "1" welcome, "2" battery switched, "3" game started, "4" energy refilled): kept, and sent back
        void GuideState(Session session, object[] v)
        {
            if (session.Player == null)
            {
                Error(session, "c56", LOCAL_ERROR_CODE.EC_GetUserInfo_Faild);
                return;
            }
            int state;
            if (!int.TryParse((string)v[0], out state) || state < 1 || state > 4)
            {
                Error(session, "c56", LOCAL_ERROR_CODE.EC_Param_Cont_ERROR);
                return;
            }
            session.Player.GuideState = state;
            MsgEntityGuideState reply = new MsgEntityGuideState();
            reply.state = state.ToString();
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_guidstate, reply, null);
        }
    }
}
