// Stand-in for Unity's UnityEngine.GameObject (not the engine): a named node holding components, with active flags through the hierarchy.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal Transform m_Transform;
        internal SceneData m_Scene;
        // A prefab of the start's table: never awake, not found, inactive to the lifecycle.
        internal bool m_IsAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Scene = EngineLoop.CurrentScene;
            EngineLoop.Register(this);
            m_Transform = (Transform)AddComponentNoAwake(typeof(Transform));
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        // The engine's older name for activeSelf.
        public bool active { get { return activeSelf; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get { return !m_Destroyed && !m_IsAsset && m_ActiveSelf && (m_Transform == null || m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// This stub keeps any int as the layer. Unity only accepts layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// This stub takes any string as a tag. Unity throws when the tag being set is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public UnityEngine.SceneManagement.Scene scene { get { return new UnityEngine.SceneManagement.Scene(m_Scene); } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (was != activeInHierarchy) EngineLoop.ActiveChanged(this, !was);
        }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentNoAwake(type);
            if (activeInHierarchy) EngineLoop.Awaken(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// This stub does not check DisallowMultipleComponent, so a second such component is added.
        /// Unity refuses it, and AddComponent returns null.
        /// </summary>
        internal Component AddComponentNoAwake(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            if (type == typeof(RectTransform) && m_Transform != null && !(m_Transform is RectTransform))
                return m_Transform = m_Transform.ToRectTransform();
            if (typeof(Transform).IsAssignableFrom(type) && m_Transform != null) return m_Transform;
            Component c = EngineLoop.CreateComponent(type, this);
            m_Components.Add(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public Component[] GetComponents(Type type) { var l = new List<Component>(); Collect(type, l, false, false); return l.ToArray(); }
        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); foreach (Component c in m_Components) if (!c.m_Destroyed && c is T) results.Add((T)(object)c); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<Component>(); Collect(typeof(T), l, true, includeInactive);
            return l.Count > 0 ? (T)(object)l[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            var l = new List<Component>(); Collect(typeof(T), l, true, includeInactive);
            results.Clear(); foreach (Component c in l) results.Add((T)(object)c);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) { Component c = t.gameObject.GetComponent(typeof(T)); if (c != null) return (T)(object)c; }
            return default(T);
        }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var l = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) foreach (Component c in t.gameObject.m_Components) if (!c.m_Destroyed && c is T) l.Add((T)(object)c);
            return l.ToArray();
        }

        internal void Collect(Type type, List<Component> into, bool children, bool includeInactive)
        {
            if (!includeInactive && children && !activeInHierarchy) return;
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) into.Add(c);
            if (children) foreach (Transform ch in m_Transform.m_Children) ch.gameObject.Collect(type, into, true, includeInactive);
        }

        // Calls the named method on every component of this object that has it.
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in m_Components.ToArray()) if (!c.m_Destroyed && EngineLoop.CallByName(c, methodName)) found = true;
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Finds an active object by name, or by path "a/b/c" from a root.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go.name == name) return go;
                if (name.IndexOf('/') >= 0 && go.m_Transform.parent == null)
                {
                    string n = name.TrimStart('/');
                    int i = n.IndexOf('/');
                    if (n.Substring(0, i) == go.name) { Transform t = go.m_Transform.Find(n.Substring(i + 1)); if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
                }
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.AllObjects()) if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
    }
}
