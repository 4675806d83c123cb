/*
 * Holds the desk data for the local player: records for three other players, their seat data, the
 * own seat and a table number.
 */
using sg.gf.mina.Entity;
namespace MileZa.Net
{
    public class MsgEntityInDeskOwn
    {
        /// <summary>
        /// Fixed at three entries, one per other player.
        /// </summary>
        public MinaUser[] userothers = new MinaUser[3];
        public MinaUserOfDesk[] userofdeskOthers = new MinaUserOfDesk[3];
        public MinaUserOfDesk userofdesk = new MinaUserOfDesk();

        public int fishChaotime = 0;
        public int zhuohao; // 在房间列表中使用，转入真正房间后不代表桌号
    }
}
