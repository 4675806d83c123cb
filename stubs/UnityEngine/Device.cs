// Stand-in for Unity's device and host state (Screen, Input, SystemInfo, platform, Android bridge, IMGUI, layers): values the Player sets; nothing is shown.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Screen
    {
        static int s_width = 1280;
        static int s_height = 720;

        public static int width
        {
            get { return s_width; }
        }

        public static int height
        {
            get { return s_height; }
        }

        public static int sleepTimeout { get; set; }

        // The Player sets the window size through this, as a device would report it.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_width = width;
            s_height = height;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        // A key the Player pressed counts as "down" during the next frame that runs.
        static readonly Dictionary<KeyCode, int> s_keyFrames = new Dictionary<KeyCode, int>();
        static Vector3 s_mousePosition;
        static bool s_mouseDown;

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return s_keyFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_mouseDown;
        }

        // Called by the Player between frames.
        public static void SetKey(KeyCode key)
        {
            s_keyFrames[key] = Time.frameCount + 1;
        }

        public static void SetMouse(Vector3 position, bool down)
        {
            s_mousePosition = position;
            s_mouseDown = down;
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public static class SystemInfo
    {
        // Stable for one data folder on one machine, as a device's id is stable for one install.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = Environment.MachineName + "|" + Application.persistentDataPath;
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(seed));
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in hash)
                    {
                        sb.Append(b.ToString("x2"));
                    }
                    return sb.ToString();
                }
            }
        }
    }

    // There is no Java side here: calls do nothing and return defaults (a call that asks the platform to act, e.g. to log in or pay,
    // is only logged; the platform's answer comes back, if at all, as a UnitySendMessage: the Player's `call`).
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject()
        {
        }

        public void Dispose()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android bridge: " + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    // Immediate-mode GUI: nothing is drawn, so no button is ever pressed.
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();

        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }

    public struct LayerMask
    {
        // The project's layers, with Unity's built-in Default.
        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "guide", 8 },
            { "maskFish", 9 },
            { "ngui", 10 },
        };

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && s_layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public class UnityException : Exception
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_type;

        public RequireComponent(Type requiredComponent)
        {
            m_type = requiredComponent;
        }
    }
}
