// Stand-in for Unity's legacy Animation: named clips with a length; playing states advance with time and speed, Once stops at the end.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    [System.Serializable]
    public class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name, WrapMode wrapMode) { this.clip = clip; this.name = name; this.wrapMode = wrapMode; }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }

        internal void Advance(float dt)
        {
            if (!enabled) return;
            time += dt * speed;
            // PingPong wraps like Loop in this stub, jumping back to the start, whereas Unity
            // plays the clip forward and then backward.
            if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) { if (length > 0f) time = Mathf.Repeat(time, length); }
            else if (wrapMode == WrapMode.ClampForever) time = Mathf.Clamp(time, 0f, length);
            else if (time >= length || time < 0f) { enabled = false; time = 0f; }
        }
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        WrapMode mode;

        public WrapMode wrapMode
        {
            get { return mode; }
            set { mode = value; foreach (var s in states) s.wrapMode = value; }
        }

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
        public bool isPlaying { get { return states.Exists(s => s.enabled); } }

        public AnimationClip GetClip(string name) { var s = this[name]; return s != null ? s.clip : null; }
        public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName, mode));
        }

        public bool Play(string name)
        {
            var state = this[name];
            if (state == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            foreach (var s in states)
                if (s != state) { s.enabled = false; s.time = 0f; }
            state.enabled = true;
            return true;
        }

        /// <summary>
        /// The fade length is ignored: the clip starts at once and the others stop, whereas Unity
        /// blends over fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }

        public static void Internal_AdvanceAll(float dt)
        {
            foreach (Animation a in FindObjectsOfType(typeof(Animation)))
                if (a.enabled && a.gameObject.activeInHierarchy)
                    foreach (var s in a.states) s.Advance(dt);
        }
    }
}
