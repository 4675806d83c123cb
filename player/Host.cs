/*
 * Runs the game without a screen and drives it from text commands. The constructor creates the
 * data folder and sets Engine.DataPath to its full path. If gameData.xml is missing there, it
 * writes one that points at 127.0.0.1. Start registers the scenes, loads the first one and runs
 * one frame. Execute splits each line into a command and its rest and dispatches it; most UI
 * commands then step one frame so the game reacts. Wait paces frames against the wall clock, and
 * Show prints the active object tree.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;

namespace Player
{
    // Unity's part: the data folder, the scene tables, the frame loop at 30 frames a second in step with the clock,
    // and the commands of a person at the device.
    public class Host
    {
        /// <summary>
        /// Each Step advances game time by this much; Wait turns seconds into frames with it, so 1
        /// second is 30 frames.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        readonly TextWriter m_out;

        public bool Quit
        {
            get { return Engine.Quitting; }
        }

        public Host(string dataFolder, TextWriter output)
        {
            m_out = output;
            Directory.CreateDirectory(dataFolder);
            // This must be set before PointAtServer, which builds the setting path from DataPath.
            Engine.DataPath = Path.GetFullPath(dataFolder);
            PointAtServer();
        }

        // The setting that points the game at the stand-in server on this machine (so no run fetches LocalDataMgr's
        // MAIN_URL): gameData.xml in the data folder, when it has none; the port is GAMESERVER_PORT, else the server's default.
        void PointAtServer()
        {
            string setting = Path.Combine(Engine.DataPath, "gameData.xml");
            // An existing file is left untouched, so a hand-edited setting survives later runs.
            if (File.Exists(setting))
                return;
            // A value that is not an integer makes int.Parse throw, and the exception leaves the
            // constructor.
            string port = Environment.GetEnvironmentVariable("GAMESERVER_PORT") ?? "7700";
            using (FileStream fs = File.Create(setting))
                new XmlSerializer(typeof(DataRoot)).Serialize(fs, new DataRoot { centerIp = "127.0.0.1", centerPort = int.Parse(port) });
        }

        public void Start()
        {
            Scenes.Register();
            Engine.LoadScene(Scenes.First);
            // One frame runs right away, so the loaded scene has advanced before the first command
            // is read.
            Step();
        }

        void Step()
        {
            Engine.Step(FrameTime);
        }

        // Runs frames for this many seconds of game time, no faster than the clock, so that server replies arrive.
        public void Wait(float seconds)
        {
            DateTime start = DateTime.UtcNow;
            // For example, 0.5 seconds gives 15 frames, while 0.01 rounds to 0 and is raised to 1,
            // so every wait steps at least once.
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 1; i <= frames && !Quit; i++)
            {
                Step();
                // This is frame i's scheduled time minus the real time elapsed. When it is
                // positive the loop sleeps; when it is late, the frames run back to back until
                // they catch up.
                TimeSpan ahead = TimeSpan.FromSeconds(i * FrameTime) - (DateTime.UtcNow - start);
                if (ahead > TimeSpan.Zero)
                    Thread.Sleep(ahead);
            }
        }

        public GameObject Find(string path)
        {
            GameObject go = Engine.FindPath(path, false);
            if (go == null)
                m_out.WriteLine("no active object at " + path);
            return go;
        }

        // Paths hold spaces ("UI Root/..."): the path is the longest leading part of the words that names an active object.
        GameObject Find(string words, out string tail)
        {
            // This tries the whole string, then each shorter prefix that ends at a space, from the
            // right. For "UI Root/Input hi there" it tries "UI Root/Input hi" next, then "UI
            // Root/Input", and the tail becomes "hi there". LastIndexOf returns -1 once no space
            // is left, which ends the loop.
            for (int i = words.Length; i > 0; i = words.LastIndexOf(' ', i - 1))
            {
                GameObject go = Engine.FindPath(words.Substring(0, i), false);
                if (go != null)
                {
                    tail = words.Substring(i).Trim();
                    return go;
                }
            }
            // When no prefix matches, the one-argument Find reports the path and returns null.
            tail = "";
            return Find(words);
        }

        public void Execute(string line)
        {
            // The line is split only at its first space, so the rest keeps its inner spaces.
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                // Any exception from a command, such as a bad number, is printed so the input loop
                // keeps going.
                Execute(words[0], rest);
            }
            catch (Exception e)
            {
                m_out.WriteLine("error: " + e.Message);
            }
        }

        void Execute(string command, string rest)
        {
            GameObject go;
            string tail;
            switch (command)
            {
                // A blank line does nothing, and no frame is stepped.
                case "":
                    return;
                // wait steps frames itself, so it returns instead of falling through to the final
                // Step.
                case "wait":
                    Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    return;
                case "click":
                    if ((go = Find(rest)) != null)
                        UICamera.Notify(go, "OnClick", null);
                    break;
                case "input":
                    if ((go = Find(rest, out tail)) != null)
                        go.GetComponent<UIInput>().value = tail;
                    break;
                case "toggle":
                    if ((go = Find(rest, out tail)) != null)
                        go.GetComponent<UIToggle>().value = tail == "on";
                    break;
                case "press":
                    if ((go = Find(rest, out tail)) != null)
                    {
                        // The tail must hold "x y"; with fewer values, indexing xy throws and
                        // Execute reports it.
                        string[] xy = tail.Split(' ');
                        Vector3 pos = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0f);
                        // The mouse and the current touch are given the point before OnPress is
                        // sent, so both hold it when the handler runs.
                        Input.SetMouse(pos, true);
                        UICamera.currentTouch.pos = pos;
                        UICamera.Notify(go, "OnPress", true);
                    }
                    break;
                case "release":
                    if ((go = Find(rest)) != null)
                    {
                        // The mouse stays at its last position, and only the button is released.
                        Input.SetMouse(Input.mousePosition, false);
                        UICamera.Notify(go, "OnPress", false);
                    }
                    break;
                case "drag":
                    if ((go = Find(rest, out tail)) != null)
                    {
                        UIScrollView view = go.GetComponent<UIScrollView>();
                        // The view moves horizontally by the given amount, then any drag-finished
                        // callback runs as it would at the end of a drag.
                        view.MoveRelative(new Vector3(float.Parse(tail, CultureInfo.InvariantCulture), 0f, 0f));
                        if (view.onDragFinished != null)
                            view.onDragFinished();
                    }
                    break;
                case "key":
                    // Key names are matched case-insensitively, so "escape" works.
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    break;
                case "call":
                    if ((go = Find(rest, out tail)) != null)
                    {
                        string[] methodArg = tail.Split(new[] { ' ' }, 2);
                        // The text after the method name, if any, is passed as one string
                        // argument; otherwise null is passed.
                        go.SendMessage(methodArg[0], methodArg.Length > 1 ? methodArg[1] : null, SendMessageOptions.RequireReceiver);
                    }
                    break;
                case "open":
                    Scenes.Open(rest);
                    break;
                case "show":
                    Show(rest);
                    return;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    m_out.WriteLine("unknown command: " + command);
                    return;
            }
            // Commands that break rather than return get one frame here, so their effect shows
            // before the next command.
            Step();
        }

        // Prints the active tree under a path (or every root) with what each widget shows.
        public void Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path.Length == 0)
            {
                // An empty path prints the tree under every parentless object.
                foreach (GameObject root in Engine.AllSceneObjects())
                    if (root.transform.parent == null)
                        Show(root.transform, 0, sb);
            }
            else
            {
                GameObject go = Find(path);
                if (go != null)
                    Show(go.transform, 0, sb);
            }
            m_out.Write(sb.ToString());
        }

        // Looks without adding: a blank placeholder isn't given a widget by being looked at.
        static T Get<T>(Transform t) where T : Component
        {
            T[] all = t.GetComponents<T>();
            return all.Length > 0 ? all[0] : null;
        }

        static void Show(Transform t, int depth, StringBuilder sb)
        {
            // An inactive object hides its whole subtree, because the recursion stops here.
            if (!t.gameObject.activeSelf)
                return;
            // Indentation is two spaces per level.
            sb.Append(' ', depth * 2).Append(t.name);
            UILabel label = Get<UILabel>(t);
            if (label != null)
                sb.Append(" label=\"").Append(label.text).Append('"');
            UISprite sprite = Get<UISprite>(t);
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
                sb.Append(" sprite=").Append(sprite.spriteName);
            UIToggle toggle = Get<UIToggle>(t);
            if (toggle != null)
                sb.Append(toggle.value ? " [on]" : " [off]");
            UIInput input = Get<UIInput>(t);
            if (input != null)
                sb.Append(" input=\"").Append(input.value).Append('"');
            sb.AppendLine();
            foreach (Transform child in t)
                Show(child, depth + 1, sb);
        }
    }
}
