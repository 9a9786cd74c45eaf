// Stand-in for the Unity engine, written for this project's scripts: the keyboard as the host
// holds it for each frame, and the input axes the host declares.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, D, S, W, U, I, Space, UpArrow, DownArrow, LeftArrow, RightArrow, Keypad0, Keypad8, Keypad9
    }

    public static class Input
    {
        internal static readonly Dictionary<string, (KeyCode negative, KeyCode positive)> axes =
            new Dictionary<string, (KeyCode, KeyCode)>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> before = new HashSet<KeyCode>();

        internal static void Read(IEnumerable<KeyCode> keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));

        /// <summary>
        /// True on the first frame the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(Enum.Parse<KeyCode>(name, true));

        // Keys give the full value at once, so the smoothed and raw axes read the same.
        public static float GetAxis(string name) => GetAxisRaw(name);

        public static float GetAxisRaw(string name)
        {
            var (negative, positive) = axes[name];
            return (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
        }
    }
}
