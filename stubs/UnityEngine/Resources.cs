// Stand-in for UnityEngine.Resources: text files under src/Assets/Resources become TextAssets; a prefab comes from the Player's
// table when it has one; other art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly string[] s_textExtensions = { ".txt", ".csv", ".xml", ".json", ".bytes" };
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + (type == null ? "" : type.Name);
            Object found;
            if (s_loaded.TryGetValue(key, out found) && found != null)
                return found;
            found = LoadNew(path, type);
            s_loaded[key] = found;
            return found;
        }

        static Object LoadNew(string path, Type type)
        {
            if (type == null || type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in s_textExtensions)
                {
                    string file = Path.Combine(Engine.ResourcesPath, path + ext);
                    if (File.Exists(file))
                    {
                        byte[] bytes = File.ReadAllBytes(file);
                        return new TextAsset(bytes) { name = Path.GetFileName(path) };
                    }
                }
            }
            if (type == null || type == typeof(GameObject) || type == typeof(Object))
                return Engine.BuildPrefab(path);
            // A path with no file still yields a blank object of the requested type here, where
            // Unity's Resources.Load returns null.
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        internal static void Clear()
        {
            s_loaded.Clear();
        }

        /// <summary>
        /// This does nothing in the stub; Unity releases the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        public TextAsset() : this(new byte[0])
        {
        }

        internal TextAsset(byte[] bytes)
        {
            m_bytes = bytes;
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return m_bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }
}
