// Stand-in for Unity's IMGUI (GUI, GUILayout): draws nothing; buttons and toggles report clicks the host queued by caption.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption { }

    public static class GUI
    {
        static readonly List<string> queued = new List<string>(), live = new List<string>();

        public static void QueueClick(string caption) { queued.Add(caption); }

        internal static bool Clicked(string caption) { return live.Remove(caption); }

        public static void Internal_BeginFrame() { live.AddRange(queued); queued.Clear(); }
        public static void Internal_EndFrame() { live.Clear(); }

        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return Clicked(text); }
        /// <summary>
        /// Returns the text unchanged; Unity returns whatever the user typed into the field.
        /// </summary>
        public static string TextField(Rect position, string text) { return text; }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Clicked(text) ? !value : value; }
        /// <summary>
        /// Sliders never move here; Unity returns the dragged value.
        /// </summary>
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options) { return value; }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
    }
}
