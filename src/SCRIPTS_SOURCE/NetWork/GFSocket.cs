/*
 * Connects on a background thread that the constructor starts, then reads one message per line,
 * decodes each into a Hashtable with type, obj and the named extras, and queues it in
 * MessageControl. Connection success and drops are queued the same way, as MSGENTITY_TYPE_CONNECT
 * with result 0 or 2. _sendMsg may be called from other threads and returns false until the
 * connection is up. bStarted and bClosed are shared by both threads, and SocketClose sets bClosed
 * first so that no later drop is reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MessageControlSpace;
using UnityEngine;

namespace MileZa.Net
{
    // 与服务器的TCP连接：每条消息一行（AMFSerialize加密后的Base64文本），收到的消息由接收线程写入MessageControl
    public class GFSocket
    {
        private MessageControl MyMessageControl;
        private string strIp;
        private int iPort;

        private TcpClient MyClient;
        private StreamWriter MyWriter;
        /// <summary>
        /// Serialises writes so that lines sent from two threads cannot interleave on the stream.
        /// </summary>
        private readonly object SendLock = new object();
        /// <summary>
        /// These flags are written by the receive thread and by SocketClose on the caller's thread,
        /// hence volatile.
        /// </summary>
        private volatile bool bStarted = false;    // 已连接
        private volatile bool bClosed = false;     // 已主动关闭

        public GFSocket(NetMgr owner, MessageControl messageControl, string machineUUID, string ip, int port)
        {
            MyMessageControl = messageControl;
            strIp = ip;
            iPort = port;

            // Connecting happens on this thread, so the constructor returns at once, and _sendMsg
            // returns false until the connection is made.
            Thread recvThread = new Thread(RecvThread);
            recvThread.IsBackground = true;
            recvThread.Start();
        }

        //关闭连接（之后不再报告掉线）
        public void SocketClose()
        {
            // bClosed is set before the client is closed, so when the receive thread's read ends,
            // PostDrop sees it and queues no drop message.
            bClosed = true;
            bStarted = false;
            if (MyClient != null)
            {
                MyClient.Close();
            }
        }

        //是否已连接
        public bool GetSocketStartFlag()
        {
            return bStarted;
        }

        //后台状态：没有心跳要暂停，收到的消息照常留在MessageControl里等游戏读取
        public void SetInBackstage(bool bIn)
        {
        }

        //发送一条消息，已发出时返回true
        public bool _sendMsg(string key, object[] parameter)
        {
            if (!bStarted)
            {
                return false;
            }

            Hashtable table = new Hashtable();
            table["k"] = key;
            table["v"] = parameter;
            string line = AMFSerialize.ObjToStr(table);
            if (line == null)
            {
                return false;
            }

            try
            {
                lock (SendLock)
                {
                    // The newline ends the message, and Flush sends it now instead of waiting for
                    // the writer's buffer to fill.
                    MyWriter.Write(line + "\n");
                    MyWriter.Flush();
                }
                return true;
            }
            catch (Exception)
            {
                return false;   // 掉线由接收线程报告
            }
        }

        //接收线程：连接，然后逐行读取服务器消息
        private void RecvThread()
        {
            try
            {
                // An empty ip or a port of 0 or less falls back to the center server address kept
                // in the local data root.
                if (string.IsNullOrEmpty(strIp) || iPort <= 0)
                {
                    DataRoot root = LocalDataMgr.GetInstance().GetDataRoot();
                    strIp = root.centerIp;
                    iPort = root.centerPort;
                }

                MyClient = new TcpClient();
                MyClient.Connect(strIp, iPort);
                NetworkStream stream = MyClient.GetStream();
                MyWriter = new StreamWriter(stream, new UTF8Encoding(false));
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                // If SocketClose ran while Connect was under way, the connection is dropped here
                // and neither success nor a drop is reported.
                if (bClosed)
                {
                    MyClient.Close();
                    return;
                }
                // The flag is set before the success message is queued, so code that reacts to
                // that message can send at once.
                bStarted = true;
                PostConnect(0, string.Empty);

                string line;
                // ReadLine blocks until a line arrives and returns null once the server closes the
                // stream, which ends the loop.
                while ((line = reader.ReadLine()) != null)
                {
                    Hashtable table = ToTable(line);
                    if (table != null)
                    {
                        MyMessageControl.WriteMessage(table);
                    }
                    else
                    {
                        Debug.LogWarning("GFSocket: undecodable message");
                    }
                }
                PostDrop("connection closed by the server");
            }
            catch (Exception e)
            {
                // Any exception, from a failed Connect to a broken stream, is reported as a drop
                // carrying its message.
                PostDrop(e.Message);
            }
        }

        //把{"k":类型号,"v":[实体, 附加值...]}转成parseMessage读取的Hashtable
        private Hashtable ToTable(string line)
        {
            Dictionary<string, object> msg = AMFSerialize.byteToObj(Encoding.ASCII.GetBytes(line)) as Dictionary<string, object>;
            int type;
            // The type number arrives as text in k; text that does not parse as an int discards
            // the message.
            if (msg == null || !int.TryParse((string)msg["k"], out type))
            {
                return null;
            }

            object[] values = (object[])msg["v"];
            string[] keys = GFReplyExtras.GetKeys((MSGENTITY_TYPE)type);
            Hashtable table = new Hashtable();
            table["type"] = (MSGENTITY_TYPE)type;
            table["obj"] = values.Length > 0 ? values[0] : null;
            // The loop stops when either the keys or the values run out. For PayInfo, whose only
            // key is ext, a v of length 1 sets no ext, and a v of length 3 sets ext from v[1] and
            // drops v[2].
            for (int i = 0; i < keys.Length && i + 1 < values.Length; i++)
            {
                table[keys[i]] = values[i + 1];
            }
            return table;
        }

        private void PostDrop(string tips)
        {
            bStarted = false;
            if (!bClosed)
            {
                PostConnect(2, tips);
            }
        }

        //连接状态：0连接成功 2掉线
        private void PostConnect(int result, string tips)
        {
            MsgEntityConnect connect = new MsgEntityConnect();
            connect.result = result;
            connect.tips = tips;
            Hashtable table = new Hashtable();
            table["type"] = MSGENTITY_TYPE.MSGENTITY_TYPE_CONNECT;
            table["obj"] = connect;
            MyMessageControl.WriteMessage(table);
        }
    }
}
