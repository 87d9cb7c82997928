// Stand-in for Unity's player loop: runs frames at a fixed step, sends lifecycle messages, runs invokes, coroutines, destroys and scene loads.
// LoadScene returns an AsyncOperation that is done once the scene is built.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public static class EngineLoop
    {
        internal sealed class Invocation { internal MonoBehaviour mb; internal string name; internal float due, rate; }

        public static float FixedStep = 1 / 30f;
        public static int FrameCount { get; private set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int phase;
        internal static readonly List<Object> destroys = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
        static float fixedAccum;
        static bool inStep;

        public static void RunSeconds(float realSeconds) => Step((int)Math.Ceiling(realSeconds / FixedStep - 1e-4));

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                inStep = true;
                try { Frame(); } finally { inStep = false; }
            }
        }

        static void Frame()
        {
            FrameCount++;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.enabledSent && !mb.started) { mb.started = true; Messages.Call(mb, "Start"); }
            // Each frame adds exactly one scaled fixed step to the accumulator, so at timeScale 1
            // every frame gets one FixedUpdate, at 2 it gets two, and at 0.5 every other frame
            // gets one; Unity adds the real frame time, so the count varies with frame rate.
            for (fixedAccum += FixedStep * Time.timeScale; fixedAccum >= FixedStep * 0.999f; fixedAccum -= FixedStep)
            {
                Time.deltaTime = FixedStep;
                Each("FixedUpdate");
                Physics.Internal_FixedStep();
            }
            // Game time advances by one scaled fixed step per frame and realtimeSinceStartup by
            // one unscaled step, whatever wall-clock time passes; Unity measures real elapsed
            // time.
            Time.deltaTime = FixedStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FixedStep;
            // Clips advance before Update here; Unity evaluates legacy animation after Update and
            // its coroutines, just before LateUpdate.
            Animation.Internal_AdvanceAll(Time.deltaTime);
            Each("Update");
            RunInvokes();
            Coroutine.RunStage(Coroutine.Stage.Update);
            Each("LateUpdate");
            GUI.Internal_BeginFrame();
            Each("OnGUI");
            GUI.Internal_EndFrame();
            Coroutine.RunStage(Coroutine.Stage.EndOfFrame);
            Object[] due = destroys.ToArray();
            destroys.Clear();
            foreach (Object o in due) DestroyNow(o);
            foreach (var l in loads.ToArray()) { loads.Remove(l); Load(l.name, l.additive, l.op); }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Input.Internal_EndFrame();
        }

        static void Each(string message) => Each(message, mb => mb.enabledSent && mb.started);

        static void Each(string message, Predicate<MonoBehaviour> when, object arg = null)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && when(mb)) Messages.Call(mb, message, arg);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
                while (invokes.Contains(inv) && Time.time >= inv.due)
                {
                    if (inv.mb.destroyed) { invokes.Remove(inv); break; }
                    if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                    if (!Messages.Call(inv.mb, inv.name)) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.name + " couldn't be called.");
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject g:
                    var tree = new List<GameObject>();
                    g.transform.CollectTree(tree);
                    foreach (GameObject x in tree)
                        foreach (Component c in x.components.ToArray()) if (c is MonoBehaviour mb) mb.Deactivate(true);
                    foreach (GameObject x in tree)
                    {
                        foreach (Component c in x.components.ToArray()) Kill(c);
                        x.destroyed = true;
                    }
                    g.transform.parentT?.children.Remove(g.transform);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component c:
                    if (c is MonoBehaviour m) m.Deactivate(true);
                    Kill(c);
                    c.go.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) Messages.Call(mb, "OnDestroy");
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            c.destroyed = true;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
            if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
        }

        public static AsyncOperation LoadScene(string name, bool additive)
        {
            var op = new AsyncOperation();
            if (inStep) loads.Add((name, additive, op)); else Load(name, additive, op);
            return op;
        }

        static void Load(string name, bool additive, AsyncOperation op)
        {
            op.isDone = true;
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered."); return; }
            if (!additive)
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && g.transform.parentT == null && !g.keep) DestroyNow(g);
            build();
            // The index passed is the scene's position in registration order; Unity passes the
            // scene's index in the build settings.
            Broadcast("OnLevelWasLoaded", sceneOrder.IndexOf(name));
        }

        static void Broadcast(string message, object arg = null) => Each(message, mb => mb.gameObject.activeInHierarchy, arg);

        public static void SendApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused);

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
            foreach (Coroutine c in coroutines) c.done = true;
            objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear();
            destroys.Clear(); scenes.Clear(); sceneOrder.Clear(); loads.Clear();
            FrameCount = 0; fixedAccum = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            PlayerPrefs.Internal_Reload();
            Input.Internal_Reset();
        }
    }
}
