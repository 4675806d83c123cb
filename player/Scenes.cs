using UnityEngine;

namespace Player
{
    // What the scene files would say: which of the game's scripts sit on which object of each scene and prefab, and the
    // inspector fields they need. Content the scripts ask for and nobody made is a blank placeholder (see the engine).
    public static class Scenes
    {
        public const string First = "loadScene1";

        public static void Register()
        {
            Engine.RegisterScene("loadScene1", LoadScene1);
        }

        static void LoadScene1()
        {
            new GameObject("UI Root").transform.Find("Camera");
        }

        // Shows a panel through the game's own UIMgr.
        public static void Open(string panel)
        {
            Debug.LogWarning("open: UIMgr is not in the build yet");
        }
    }
}
