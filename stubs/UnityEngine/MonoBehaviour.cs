// Stand-in for Unity's MonoBehaviour: lifecycle state, Invoke and coroutines; message calls by name through reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledSent, started;

        internal void Activate()
        {
            if (destroyed || !go.activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                Messages.Call(this, "Awake");
                if (destroyed || !go.activeInHierarchy) return;
            }
            if (en && !enabledSent) { enabledSent = true; Messages.Call(this, "OnEnable"); }
        }
        internal void Deactivate(bool objectOff)
        {
            if (enabledSent) { enabledSent = false; Messages.Call(this, "OnDisable"); }
            if (objectOff) StopAllCoroutines();
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.invokes.Add(new EngineLoop.Invocation { mb = this, name = methodName, due = Time.time + time, rate = repeatRate });
        public void CancelInvoke(string methodName = null) => EngineLoop.invokes.RemoveAll(i => Mine(i, methodName));
        public bool IsInvoking(string methodName = null) => EngineLoop.invokes.Exists(i => Mine(i, methodName));
        bool Mine(EngineLoop.Invocation i, string methodName) => i.mb == (object)this && (methodName == null || i.name == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            Messages.Target m = Messages.Pick(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutine.Start(this, (IEnumerator)m.Invoke(this, value), methodName);
        }
        public void StopCoroutine(string methodName) => Coroutine.StopWhere(c => c.owner == (object)this && c.methodName == methodName);
        public void StopAllCoroutines() => Coroutine.StopWhere(c => c.owner == (object)this);
    }

    // Finds message methods by name (public or private, walking base classes) and calls them.
    internal static class Messages
    {
        internal sealed class Target
        {
            internal MethodInfo method;
            internal Type param;
            internal int count;
            internal object Invoke(object target, object arg) => method.Invoke(target, count == 0 ? null : new[] { arg });
        }

        static readonly Dictionary<(Type, string), Target[]> cache = new Dictionary<(Type, string), Target[]>();

        static Target[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var r)) return r;
            var list = new List<Target>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && ps.Length <= 1 && !m.ContainsGenericParameters)
                        list.Add(new Target { method = m, count = ps.Length, param = ps.Length == 1 ? ps[0].ParameterType : null });
                }
            return cache[(type, name)] = list.ToArray();
        }

        // With an argument: the overload taking its type, else one taking nothing.
        internal static Target Pick(Type type, string name, object arg)
        {
            Target[] all = Find(type, name);
            return Array.Find(all, t => arg == null ? t.count == 0 : t.count == 1 && t.param.IsInstanceOfType(arg)) ?? Array.Find(all, t => t.count == 0);
        }

        internal static bool Call(MonoBehaviour mb, string name, object arg = null)
        {
            Target t = Pick(mb.GetType(), name, arg);
            if (t == null) return false;
            object r;
            try { r = t.Invoke(mb, arg); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            if (r is IEnumerator ie && !mb.destroyed) mb.StartCoroutine(ie);
            return true;
        }

        internal static void Deliver(IList<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (GameObject g in targets)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) any |= Call(mb, name, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
