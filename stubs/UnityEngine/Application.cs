// Stand-in for UnityEngine.Application: the data folder, the platform, level loading (through the engine's scene tables), quit and URLs.
using System;

namespace UnityEngine
{
    public sealed class Application
    {
        public static string persistentDataPath
        {
            get { return Engine.DataPath; }
        }

        public static string dataPath
        {
            get { return Engine.DataPath; }
        }

        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string loadedLevelName { get; internal set; }

        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(name, null);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(name, op);
            return op;
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.Quitting = true;
        }

        public static void OpenURL(string url)
        {
            // This only prints the URL; Unity opens it.
            Console.WriteLine("Application.OpenURL " + url);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress
        {
            // Progress is only ever 0 or 1 here; Unity also reports values in between.
            get { return isDone ? 1f : 0f; }
        }

        public bool allowSceneActivation = true;
    }
}
