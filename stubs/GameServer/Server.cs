// Stand-in for the game's (Java) server, its core: listens on 127.0.0.1, one message a line both ways, each request key to its handler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MileZa.Net;

namespace GameServer
{
    public partial class Server : IDisposable
    {
        public const int DefaultPort = 7700;
        public const int DefaultVersion = 40005;

        TcpListener m_listener;
        readonly int m_version;
        readonly TextWriter m_log;
        // One request at a time: the state and the wire's static caches are not thread-safe.
        readonly object m_lock = new object();
        readonly List<Session> m_sessions = new List<Session>();
        readonly Dictionary<string, Action<Session, object[]>> m_handlers = new Dictionary<string, Action<Session, object[]>>();
        volatile bool m_stopped;

        // port 0: a free port (see Port once started)
        public Server(int port, int version, TextWriter log)
        {
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_version = version;
            m_log = log;
            AddLoginKeys();
            AddLobbyKeys();
            AddRoomKeys();
            AddToolKeys();
            AddGuideKeys();
            AddShopKeys();
            AddMailKeys();
            AddBankKeys();
        }

        // The keys of each area of the game, each in its own file.
        partial void AddLobbyKeys();
        partial void AddRoomKeys();
        partial void AddToolKeys();
        partial void AddGuideKeys();
        partial void AddShopKeys();
        partial void AddMailKeys();
        partial void AddBankKeys();

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        // Starts listening (again, after Stop: the players stay).
        public void Start()
        {
            m_stopped = false;
            m_listener.Start();
            Thread accept = new Thread(Accept);
            accept.IsBackground = true;
            accept.Start();
        }

        // Stops listening and drops every connection.
        public void Stop()
        {
            m_stopped = true;
            int port = Port;
            m_listener.Stop();
            m_listener = new TcpListener(IPAddress.Loopback, port);
            lock (m_lock)
            {
                foreach (Session session in m_sessions)
                {
                    session.Close();
                }
                m_sessions.Clear();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        void Accept()
        {
            while (!m_stopped)
            {
                TcpClient client;
                try
                {
                    client = m_listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Session session = new Session(client);
                lock (m_lock)
                {
                    m_sessions.Add(session);
                }
                Thread serve = new Thread(() => Serve(session));
                serve.IsBackground = true;
                serve.Start();
            }
        }

        void Serve(Session session)
        {
            try
            {
                lock (m_lock)
                {
                    Hashtable ver = new Hashtable();
                    ver["aVer"] = m_version;
                    ver["iVer"] = m_version;
                    ver["iUiTag"] = 2;
                    ver["aUiTag"] = 2;    // > 1: the client shows the account login
                    session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_VerInfo, null, ver);
                }
                string line;
                while ((line = session.Reader.ReadLine()) != null)
                {
                    lock (m_lock)
                    {
                        Handle(session, line);
                    }
                }
            }
            catch (Exception)
            {
                // the connection is gone
            }
            lock (m_lock)
            {
                session.Close();
                m_sessions.Remove(session);
            }
        }

        void Handle(Session session, string line)
        {
            Dictionary<string, object> request = AMFSerialize.byteToObj(Encoding.ASCII.GetBytes(line)) as Dictionary<string, object>;
            if (request == null)
            {
                m_log.WriteLine("undecodable request");
                return;
            }
            string key = (string)request["k"];
            Action<Session, object[]> handler;
            if (!m_handlers.TryGetValue(key, out handler))
            {
                m_log.WriteLine("no handler for " + key);
                return;
            }
            try
            {
                handler(session, (object[])request["v"]);
            }
            catch (Exception e)
            {
                m_log.WriteLine(key + ": " + e.Message);
            }
        }

        static void Error(Session session, string key, LOCAL_ERROR_CODE code)
        {
            MsgEntityException ex = new MsgEntityException();
            ex.key = key;
            ex.type = (byte)code;
            session.Reply(MSGENTITY_TYPE.MSGENTITY_TYPE_EXCEPTION, ex, null);
        }
    }

    // One client connection, and who it is.
    class Session
    {
        readonly TcpClient m_client;
        readonly StreamWriter m_writer;
        public readonly StreamReader Reader;
        public string Device;
        public Player Player;

        public Session(TcpClient client)
        {
            m_client = client;
            NetworkStream stream = client.GetStream();
            Reader = new StreamReader(stream, Encoding.ASCII);
            m_writer = new StreamWriter(stream, new UTF8Encoding(false));
        }

        // {"k": the type's number, "v": [entity, then the extras in the order GFReplyExtras gives]}
        public void Reply(MSGENTITY_TYPE type, object entity, Hashtable extras)
        {
            string[] keys = GFReplyExtras.GetKeys(type);
            object[] values = new object[keys.Length + 1];
            values[0] = entity;
            for (int i = 0; i < keys.Length; i++)
            {
                values[i + 1] = extras[keys[i]];
            }
            Hashtable message = new Hashtable();
            message["k"] = ((int)type).ToString();
            message["v"] = values;
            try
            {
                m_writer.Write(AMFSerialize.ObjToStr(message) + "\n");
                m_writer.Flush();
            }
            catch (Exception)
            {
                // gone: its reader ends the session
            }
        }

        public void Close()
        {
            m_client.Close();
        }
    }
}
