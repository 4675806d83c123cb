/*
 * Carries a numeric type and text info for a debug message.
 */
using sg.gf.mina.Entity;

namespace MileZa.Net
{
    public class MsgEntityDebug
    {
        public int type;
        public string info;
    }
}
