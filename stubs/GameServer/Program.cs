// Stand-in for the game's server (a Java server we can't have): a console program on 127.0.0.1; options --port N (0: a free one), --version N.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = Server.DefaultPort;
            int version = Server.DefaultVersion;
            for (int i = 0; i < args.Length; i += 2)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--version" && i + 1 < args.Length)
                {
                    version = int.Parse(args[i + 1]);
                }
                else
                {
                    Console.Error.WriteLine("usage: GameServer.exe [--port N] [--version N]");
                    return 1;
                }
            }
            Server server = new Server(port, version, Console.Out);
            server.Start();
            Console.WriteLine("GameServer: listening on 127.0.0.1:" + server.Port + ", version " + version);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
