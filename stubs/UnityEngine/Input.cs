// Stand-in for Unity's Input: keys, mouse buttons and acceleration fed by the host (no touches); Down/Up last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 simulatedAcceleration;
        /// <summary>
        /// The acceleration here is only whatever the host last wrote to simulatedAcceleration,
        /// whereas Unity reads it from the device accelerometer.
        /// </summary>
        public static Vector3 acceleration { get { return simulatedAcceleration; } }
        /// <summary>
        /// In this stub touchCount is always 0, while Unity gives the number of touches in the
        /// current frame.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static void SimulateKey(KeyCode key, bool isDown)
        {
            if (isDown) { if (held.Add(key)) down.Add(key); }
            else if (held.Remove(key)) up.Add(key);
        }

        public static void SimulateMouseButton(int button, bool isDown) { SimulateKey(KeyCode.Mouse0 + button, isDown); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static void Internal_EndFrame()
        {
            down.Clear(); up.Clear();
        }

        public static void Internal_Reset()
        {
            held.Clear(); down.Clear(); up.Clear();
            simulatedAcceleration = Vector3.zero;
        }
    }
}
