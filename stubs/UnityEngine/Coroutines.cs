// Stand-in for Unity's coroutines and yield instructions: each coroutine resumes by what it last yielded.
using System;
using System.Collections;
namespace UnityEngine
{
    public sealed class WaitForSeconds { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame { }

    // A scene load: done once the scene is built.
    public sealed class AsyncOperation
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress jumps from 0 to 1 here; Unity reports intermediate values while the scene
        /// loads.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }

    public sealed class Coroutine
    {
        internal enum Stage { Update, EndOfFrame, Child, Frame, Seconds, Poll }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        Stage kind;
        int frame, phase;
        float until;
        Func<bool> poll;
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
                catch (Exception e) { Debug.LogException(e); more = false; }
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
                    case AsyncOperation op: poll = () => op.isDone; kind = Stage.Poll; return;
                    case WWW w: poll = () => w.isDone; kind = Stage.Poll; return;
                    default: kind = Stage.Frame; return;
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

        bool Due(Stage stage)
        {
            bool nextFrame = frame < EngineLoop.FrameCount;
            switch (kind)
            {
                case Stage.Frame: return stage == Stage.Update && nextFrame;
                case Stage.Seconds: return stage == Stage.Update && nextFrame && Time.time >= until;
                case Stage.Poll: return stage == Stage.Update && nextFrame && poll();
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
