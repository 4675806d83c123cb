// Stand-in for the game's server (a Java server we can't have): a console program on 127.0.0.1. Filled by the network issue.
using System;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("GameServer: no requests are answered yet");
            return 0;
        }
    }
}
