using System;
using System.IO;

namespace Player
{
    // Starts the game in a data folder and reads a person's commands from standard input, one a line.
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "data");
            Host host = new Host(data, Console.Out);
            host.Start();
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
                host.Execute(line);
            // Quitting ends the game's own threads too, as on the device.
            Environment.Exit(0);
            return 0;
        }
    }
}
