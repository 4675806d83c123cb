// Stand-in for UnityEngine.GameObject: a node of the scene tree holding components, with active state and messages by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        internal bool m_isAsset;
        internal bool m_inScene;
        internal bool m_isPlaceholder;
        Transform m_transform;

        /// <summary>
        /// A plain field here, so any int is kept; in Unity, setting layer outside 0 to 31 is
        /// refused with an error.
        /// </summary>
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            m_isAsset = Engine.BuildingAsset;
            m_isPlaceholder = Engine.Building;
            AttachToScene();
            foreach (Type t in components)
                AddComponent(t);
        }

        internal static GameObject CreatePlaceholder(string name, Transform parent)
        {
            bool wasAsset = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            GameObject go = new GameObject(name);
            Engine.BuildingAsset = wasAsset;
            go.m_isPlaceholder = true;
            go.transform.SetParentInternal(parent, false);
            return go;
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_isAsset || !m_inScene)
                    return false;
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf)
                        return false;
                return true;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || value == m_activeSelf)
                return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after)
                Engine.ActivationChanged(this, after);
        }

        public bool CompareTag(string t)
        {
            // Plain string equality in this stub, so a tag that is not defined just gives false,
            // where Unity logs an error for it.
            return tag == t;
        }

        // Root objects made outside of an asset enter the scene at once.
        internal void AttachToScene()
        {
            if (m_isAsset || m_transform.m_parent != null)
                return;
            if (!m_inScene)
            {
                Engine.AddRoot(this);
                MarkInScene(m_transform, true);
                if (activeInHierarchy)
                    Engine.ActivationChanged(this, true);
            }
        }

        internal static void MarkInScene(Transform t, bool inScene)
        {
            t.m_gameObject.m_inScene = inScene;
            foreach (Transform c in t.m_children)
                MarkInScene(c, inScene);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            Engine.ComponentAdded(c);
            if (activeInHierarchy)
                Engine.Awaken(c);
            return c;
        }

        public Component AddComponent(string className)
        {
            return AddComponent(Engine.FindType(className));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                    return c;
            if (m_isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && Engine.IsStandInAssembly(type.Assembly))
                return AddComponent(type);
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            Type t = Engine.FindType(type);
            return t == null ? null : GetComponent(t);
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                    list.Add(c);
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            List<Component> list = new List<Component>();
            Collect(m_transform, type, false, list);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(m_transform, typeof(T), includeInactive, list);
            return list.ConvertAll(c => (T)(object)c).ToArray();
        }

        static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !t.m_gameObject.m_activeSelf)
                return;
            foreach (Component c in t.m_gameObject.m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                    list.Add(c);
            foreach (Transform child in t.m_children)
                Collect(child, type, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            // Components on inactive objects are returned too, unlike Unity's
            // GetComponentInParent, which by default skips inactive GameObjects.
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                T c = t.m_gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour && !c.m_destroyed)
                    received |= Engine.Call(c, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            // The options argument is ignored and each object is sent the message without needing
            // a receiver, so no error is ever logged; Unity logs one under RequireReceiver when
            // nothing receives it.
            for (Transform t = m_transform; t != null; t = t.m_parent)
                t.m_gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            // Each object gets the message without needing a receiver, so options never leads to
            // an error here, unlike Unity under RequireReceiver.
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in m_transform.m_children.ToArray())
                child.m_gameObject.BroadcastMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (name.StartsWith("/"))
                return Engine.FindPath(name.Substring(1), false);
            if (name.Contains("/"))
            {
                GameObject rooted = Engine.FindPath(name, false);
                if (rooted != null)
                    return rooted;
            }
            foreach (GameObject go in Engine.AllSceneObjects())
                if (go.activeInHierarchy && (go.name == name || (name.Contains("/") && Engine.PathOf(go).EndsWith("/" + name))))
                    return go;
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        /// <summary>
        /// A tag that is not defined just matches nothing here, giving an empty array (and null
        /// from FindWithTag), unlike Unity, which throws a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.AllSceneObjects())
                if (go.activeInHierarchy && go.tag == tag)
                    list.Add(go);
            return list.ToArray();
        }

        // ---- destroy / clone ----

        internal override void DestroyNow()
        {
            if (m_destroyed)
                return;
            if (activeInHierarchy)
                Engine.ActivationChanged(this, false);
            MarkInScene(m_transform, false);
            foreach (Transform child in m_transform.m_children.ToArray())
                child.m_gameObject.DestroyNow();
            foreach (Component c in m_components.ToArray())
                if (c != m_transform)
                    c.DestroyNow();
            if (m_transform.m_parent != null)
                m_transform.m_parent.m_children.Remove(m_transform);
            Engine.RemoveRoot(this);
            m_transform.m_destroyed = true;
            m_destroyed = true;
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            bool wasAsset = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            GameObject copy = new GameObject(source.name);
            Engine.BuildingAsset = wasAsset;
            copy.m_isAsset = false;
            copy.m_activeSelf = source.m_activeSelf;
            copy.m_isPlaceholder = source.m_isPlaceholder;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            Transform st = source.m_transform, ct = copy.m_transform;
            ct.m_localPosition = st.m_localPosition;
            ct.m_localRotation = st.m_localRotation;
            ct.m_localScale = st.m_localScale;
            map[st] = ct;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_gameObject = copy;
                copy.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.m_children)
            {
                GameObject cchild = CloneTree(child.m_gameObject, map);
                cchild.m_transform.m_parent = ct;
                ct.m_children.Add(cchild.m_transform);
            }
            return copy;
        }

        // Components of a clone join the engine's lists once their fields are copied.
        internal void RegisterTree()
        {
            foreach (Component c in m_components)
                Engine.ComponentAdded(c);
            foreach (Transform child in m_transform.m_children)
                child.m_gameObject.RegisterTree();
        }
    }
}
