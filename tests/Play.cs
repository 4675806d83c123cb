extern alias server;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Server = server::GameServer.Server;

namespace Tests
{
    // Drives the game as a person does: the Player, in its own process with a fresh data folder, reads the commands,
    // against the stand-in server on a free loopback port.
    public sealed class Play : IDisposable
    {
        public readonly Server Server;
        public readonly StringWriter ServerLog = new StringWriter();
        public readonly string Data = Path.Combine(Path.GetTempPath(), "fishing-test-" + Guid.NewGuid().ToString("N"));
        readonly StringBuilder m_output = new StringBuilder();
        Process m_player;
        int m_syncs;

        public Play(int version = Server.DefaultVersion)
        {
            Server = new Server(0, version, TextWriter.Synchronized(ServerLog));
            Server.Start();
        }

        // Starts the Player (again, on the same data folder after a quit).
        public Play Start()
        {
            string player = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Player.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + player + "\" \"" + Data + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["GAMESERVER_PORT"] = Server.Port.ToString();
            m_player = Process.Start(start);
            m_player.OutputDataReceived += (s, e) => { lock (m_output) m_output.AppendLine(e.Data); };
            m_player.BeginOutputReadLine();
            return this;
        }

        // Starts the Player on its new device and logs in as the device's guest: the lobby, its player card shown.
        public Play Guest()
        {
            string card = Start().Do("wait 2", "click UI Root/Camera/LoginUI/Sprite_GuestLogin", "wait 2", "show UI Root/Camera/PersonalInfoUI");
            Xunit.Assert.Contains("Sprite_GoldBg", card);
            return this;
        }

        // Sends commands and returns what the Player printed for them once it has carried them out.
        public string Do(params string[] commands)
        {
            int from;
            lock (m_output)
                from = m_output.Length;
            string mark = "no active object at sync" + (++m_syncs);
            m_player.StandardInput.WriteLine(string.Join("\n", commands) + "\nshow sync" + m_syncs);
            for (int i = 0; i < 6000; i++)
            {
                lock (m_output)
                    if (m_output.ToString().IndexOf(mark, from, StringComparison.Ordinal) >= 0)
                        return m_output.ToString(from, m_output.Length - from);
                Thread.Sleep(10);
            }
            throw new TimeoutException("the Player didn't answer " + string.Join("; ", commands));
        }

        public void Quit()
        {
            m_player.StandardInput.WriteLine("quit");
            m_player.WaitForExit();
        }

        public void Dispose()
        {
            if (m_player != null && !m_player.HasExited)
                m_player.Kill();
            Server.Stop();
            if (Directory.Exists(Data))
                Directory.Delete(Data, true);
        }
    }
}
