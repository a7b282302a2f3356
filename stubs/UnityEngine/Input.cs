// Stand-in of the Unity engine: input, time and screen. Input is the state that the host set for
// the frame; time moves a fixed step a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { A, D, E, Q, S, W, Minus, Plus, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        internal static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static float scroll;
        internal static string typed = string.Empty;

        /// <summary>Screen pixels, from the bottom left.</summary>
        public static Vector3 mousePosition { get; internal set; } = new Vector3(Screen.width / 2f, Screen.height / 2f);

        /// <summary>True on the frame the button went down only.</summary>
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);

        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;

        /// <summary>What the host set lasts one frame; the mouse stays where it is.</summary>
        internal static void Clear()
        {
            buttonsDown.Clear();
            buttonsUp.Clear();
            keys.Clear();
            scroll = 0;
            typed = string.Empty;
        }
    }

    public static class Time
    {
        public static float deltaTime => 1 / 30f;

        public static float time => Host.frame * deltaTime;
    }

    public static class Screen
    {
        public static int width => 1280;

        public static int height => 720;
    }
}
