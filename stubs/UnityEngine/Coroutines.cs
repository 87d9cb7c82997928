// Stand-in for Unity's coroutines and yield instructions: each coroutine resumes by what it last yielded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Scene loads and other background work; subclasses may override isDone.
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public virtual bool isDone => done;
        public virtual float progress => done ? 1f : 0f;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Stage { Update, Fixed, EndOfFrame, Child, Frame, Seconds, Poll }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        Stage kind;
        int frame, phase;
        float until;
        object poll;
        Coroutine child;

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine, methodName = name };
            EngineLoop.coroutines.Add(c);
            c.Resume();
            return c;
        }

        void Resume()
        {
            while (!done)
            {
                bool more;
                try { more = routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, owner); more = false; }
                if (done) return;
                if (!more) { Finish(); return; }
                object y = routine.Current;
                frame = EngineLoop.FrameCount; phase = EngineLoop.phase;
                switch (y)
                {
                    case IEnumerator ie: child = Start(owner, ie, null); if (child == null || child.done) continue; kind = Stage.Child; return;
                    case Coroutine co: if (co.done) continue; child = co; kind = Stage.Child; return;
                    case WaitForSeconds w: kind = Stage.Seconds; until = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: kind = Stage.EndOfFrame; return;
                    case WaitForFixedUpdate _: kind = Stage.Fixed; return;
                    default: poll = y; kind = IsDoneProperty(y) != null ? Stage.Poll : Stage.Frame; return;
                }
            }
        }

        void Finish()
        {
            done = true;
            EngineLoop.coroutines.Remove(this);
            foreach (Coroutine c in EngineLoop.coroutines.ToArray())
                if (!c.done && c.kind == Stage.Child && c.child == this) c.Resume();
        }

        static readonly Dictionary<Type, PropertyInfo> isDoneCache = new Dictionary<Type, PropertyInfo>();
        static PropertyInfo IsDoneProperty(object o)
        {
            if (o == null) return null;
            Type t = o.GetType();
            if (!isDoneCache.TryGetValue(t, out var p))
            {
                p = t.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
                isDoneCache[t] = p = p != null && p.PropertyType == typeof(bool) ? p : null;
            }
            return p;
        }

        bool Due(Stage stage)
        {
            bool nextFrame = frame < EngineLoop.FrameCount;
            switch (kind)
            {
                case Stage.Frame: return stage == Stage.Update && nextFrame;
                case Stage.Seconds: return stage == Stage.Update && nextFrame && Time.time >= until;
                case Stage.Poll: return stage == Stage.Update && nextFrame && (bool)IsDoneProperty(poll).GetValue(poll);
                case Stage.Child: return false;
                default: return stage == kind && phase < EngineLoop.phase;
            }
        }

        internal static void RunStage(Stage stage)
        {
            EngineLoop.phase++;
            foreach (Coroutine c in EngineLoop.coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; EngineLoop.coroutines.Remove(c); }
                else if (c.Due(stage)) c.Resume();
            }
        }

        internal static void StopWhere(Predicate<Coroutine> p)
        {
            foreach (Coroutine c in EngineLoop.coroutines.FindAll(p)) { c.done = true; EngineLoop.coroutines.Remove(c); }
        }
    }
}
