// Stand-in for UnityEngine's Input and KeyCode; the state is set by the host between frames (Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Only some of Unity's key codes exist here, and each listed one keeps the numeric value
        /// it has in Unity.
        /// </summary>
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_frame = new HashSet<KeyCode>(), s_last = new HashSet<KeyCode>();

        public static void SetKey(KeyCode key, bool down) { if (down) s_held.Add(key); else s_held.Remove(key); }

        internal static void Reset() { s_held.Clear(); s_frame.Clear(); s_last.Clear(); }
        internal static void NextFrame()
        {
            s_last.Clear(); s_last.UnionWith(s_frame);
            s_frame.Clear(); s_frame.UnionWith(s_held);
        }
        public static bool GetKey(KeyCode key) => s_frame.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_frame.Contains(key) && !s_last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !s_frame.Contains(key) && s_last.Contains(key);
    }
}
