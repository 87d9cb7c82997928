// Stand-in for Unity's GameObject: hierarchy activity, components by type or name, messages, tags and Find.
using System;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, keep;
        /// <summary>
        /// The tag is a plain field in this stub and takes any string, while Unity's tag property
        /// throws when it is set to a tag that is not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            Attach(new Transform());
            if (register) EngineLoop.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            SyncTree();
        }
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public void SetActiveRecursively(bool state)
        {
            SetSelfAll(transform, state);
            SyncTree();
        }
        static void SetSelfAll(Transform t, bool state) { t.gameObject.self = state; foreach (Transform c in t.children) SetSelfAll(c, state); }

        // Brings every behaviour of this subtree in line with its activity: Awake/OnEnable when active, OnDisable when not.
        internal void SyncTree()
        {
            bool on = activeInHierarchy;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) { if (on) mb.Activate(); else mb.Deactivate(true); }
            foreach (Transform ch in transform.children.ToArray()) ch.gameObject.SyncTree();
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
            return c;
        }
        public Component AddComponent(string className)
        {
            Type t = FindType(className);
            if (t == null) { Debug.LogError("AddComponent: no script named '" + className + "'"); return null; }
            return AddComponent(t);
        }
        static Type FindType(string n)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
                foreach (Type t in ts)
                    if (t != null && t.Name == n && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return t;
            }
            return null;
        }

        public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;
        public Component GetComponent(Type type) => components.Find(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.Find(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponents<T>() => Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
        public Component[] GetComponents(Type type) => components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            Collect(transform, includeInactive, r);
            return r.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> r)
        {
            if (!inactive && !t.gameObject.activeInHierarchy) return;
            r.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform c in t.children) Collect(c, inactive, r);
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Messages.Deliver(new[] { this }, methodName, value, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var list = new List<GameObject>();
            transform.CollectTree(list);
            Messages.Deliver(list, methodName, value, options);
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var list = new List<GameObject>();
            for (Transform t = transform; t != null; t = t.parentT) list.Add(t.gameObject);
            Messages.Deliver(list, methodName, value, options);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in EngineLoop.objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (name.IndexOf('/') < 0) { if (g.name == name) return g; continue; }
                string path = name.TrimStart('/');
                if (name.StartsWith("/") && g.transform.parentT != null) continue;
                string[] parts = path.Split('/');
                if (g.name != parts[0]) continue;
                Transform f = parts.Length == 1 ? g.transform : g.transform.Find(path.Substring(parts[0].Length + 1));
                if (f != null && f.gameObject.activeInHierarchy) return f.gameObject;
            }
            return null;
        }
        /// <summary>
        /// In this stub a tag that no active object carries gives null, even when that tag is not
        /// defined in the project; Unity throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) => EngineLoop.objects.Find(g => g.activeInHierarchy && g.tag == tag);
    }
}
