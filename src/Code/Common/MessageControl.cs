/*
 * Passes Hashtable messages from other threads to a reader through a first-in, first-out queue
 * guarded by one mutex. Writers call WriteMessage; the reader polls ReadMessage, which returns
 * false at once when the queue is empty instead of waiting.
 */
using System.Collections;
using System.Threading;

namespace MessageControlSpace
{
    public class MessageControl
    {
        //互斥量对象(写消息队列的过程中使用)
        private Mutex m_MessageControlMutex = null;
        //消息队列(存放线程过来的消息)
        private System.Collections.Queue m_MsgQueue = null;
        public MessageControl()
        {
            m_MessageControlMutex = new Mutex();
            m_MsgQueue = new System.Collections.Queue();
        }
        public void WriteMessage(Hashtable MyTable)
        {
            m_MessageControlMutex.WaitOne();
            m_MsgQueue.Enqueue(MyTable);

            m_MessageControlMutex.ReleaseMutex();
        }
        /// <summary>
        /// On success MyTable is replaced with the oldest message; on false it is left unchanged.
        /// </summary>
        public bool ReadMessage(ref Hashtable MyTable)
        {
            m_MessageControlMutex.WaitOne();
            if (m_MsgQueue.Count <= 0)
            {
                // The mutex must also be released on this early return, or other threads would
                // block forever.
                m_MessageControlMutex.ReleaseMutex();
                return false;
            }
            MyTable = (Hashtable)m_MsgQueue.Dequeue();
            m_MessageControlMutex.ReleaseMutex();
            return true;
        }
    }
}
