// Stand-in for UnityEngine.Object: identity, null when destroyed, Destroy, Instantiate (deep hierarchy copy) and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == (object)b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { if (obj) EngineLoop.destroys.Add(obj); }
        public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
        /// <summary>
        /// This stub marks the root of the object's hierarchy to be kept, even when the object
        /// given is a child, whereas Unity warns that DontDestroyOnLoad only works for root
        /// GameObjects or components on them.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        /// <summary>
        /// This stub searches only the components of active objects, so FindObjectOfType and
        /// FindObjectsOfType given GameObject yield null or an empty array here, whereas Unity
        /// returns active GameObjects for that type.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject g in EngineLoop.objects.ToArray())
                if (g.activeInHierarchy) { Component c = g.GetComponent(type); if (c != null) return c; }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType(typeof(T)) as T;
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (GameObject g in EngineLoop.objects.ToArray())
                if (g.activeInHierarchy) r.AddRange(g.GetComponents(type));
            return r.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);

        public static Object Instantiate(Object original) => Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

        static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (src == null)
            {
                // In this stub an Object that is neither a GameObject nor a Component is copied
                // memberwise, so the copy shares any arrays, lists or class instances held in its
                // fields with the original, whereas Unity builds the copy through serialization,
                // which gives serialized fields their own copies.
                Object o = (Object)MemberwiseCloneOf(original);
                o.destroyed = false; o.name = original.name + "(Clone)";
                return o;
            }
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyTree(src, null, map, pairs);
            copy.name = src.name + "(Clone)";
            Transform st = src.transform, ct = copy.transform;
            ct.localPosition = pos ?? st.position; ct.localRotation = rot ?? st.rotation; ct.localScale = st.localScale;
            foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map);
            copy.SyncTree();
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name, false) { self = src.self, tag = src.tag };
            EngineLoop.objects.Add(g);
            map[src] = g;
            Transform st = src.transform, t = g.transform;
            map[st] = t;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).en = b.en;
                g.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform ch in st.children.ToArray()) CopyTree(ch.gameObject, t, map, pairs);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] FieldsOf(Type t)
        {
            if (fieldCache.TryGetValue(t, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type c = t; c != null && c != typeof(Object) && c != typeof(Component) && c != typeof(Behaviour) && c != typeof(MonoBehaviour) && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
                foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            return fieldCache[t] = list.ToArray();
        }

        static void CopyFields(object from, object to, Type t, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(t)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object MemberwiseCloneOf(object o) => memberwise.Invoke(o, null);

        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Type).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t);

        // Values inside the copied hierarchy point to the copy; arrays, lists and serializable classes are copied deeply.
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (Plain(t)) return v;
            if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
            if (t.IsValueType)
            {
                if (t.Namespace == "UnityEngine") return v;
                object box = MemberwiseCloneOf(v);
                CopyFields(v, box, t, map);
                return box;
            }
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                Array r = (Array)a.Clone();
                map[v] = r;
                if (!Plain(t.GetElementType()) && a.Rank == 1)
                    for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object c = MemberwiseCloneOf(v);
            map[v] = c;
            CopyFields(v, c, t, map);
            return c;
        }
    }
}
