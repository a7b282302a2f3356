// Stand-in of the Unity engine: immediate-mode GUI, called from OnGUI. Nothing is drawn: each
// control is noted for Host.Show, and a left click inside a control's rect acts on the first such
// control that frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class GUI
    {
        internal static readonly List<string> controls = new List<string>();
        internal static Rect? focus;
        static bool used;

        /// <summary>Starts a frame's GUI: a left click drops the keyboard focus, unless it lands on a TextField.</summary>
        internal static void Begin()
        {
            controls.Clear();
            used = false;
            if (Input.GetMouseButtonDown(0))
            {
                focus = null;
            }
        }

        /// <summary>A left click inside the rect; the first control that takes it uses it for the rest of the frame.</summary>
        static bool Clicked(Rect position)
        {
            if (used || !Input.GetMouseButtonDown(0) || !position.Contains(Input.mousePosition.x, Screen.height - Input.mousePosition.y))
            {
                return false;
            }
            return used = true;
        }

        static void Note(string control, Rect position, string text) => controls.Add(control + " " + position + " " + text);

        public static void Label(Rect position, string text) => Note("Label", position, text);

        public static void Label(Rect position, GUIContent content, GUIStyle style) => Note("Label", position, content.text);

        /// <summary>A clicked field takes the keyboard focus and gets the characters typed after that ('\b' deletes).</summary>
        public static string TextField(Rect position, string text)
        {
            if (Clicked(position))
            {
                focus = position;
            }
            bool focused = focus.Equals(position);
            if (focused)
            {
                foreach (char c in Input.typed)
                {
                    text = c == '\b' ? text.Substring(0, Math.Max(0, text.Length - 1)) : text + c;
                }
            }
            Note("TextField", position, text + (focused ? "|" : string.Empty));
            return text;
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            value ^= Clicked(position);
            Note("Toggle", position, (value ? "[x] " : "[ ] ") + text);
            return value;
        }

        /// <summary>The cells share the rect's width; a click picks the cell under it.</summary>
        public static int Toolbar(Rect position, int selected, string[] texts)
        {
            if (Clicked(position))
            {
                selected = (int)((Input.mousePosition.x - position.x) / (position.width / texts.Length));
            }
            Note("Toolbar", position, string.Join(" | ", texts.Select((t, i) => i == selected ? "<" + t + ">" : t)));
            return selected;
        }

        public static bool Button(Rect position, string text)
        {
            Note("Button", position, text);
            return Clicked(position);
        }

        /// <summary>A click takes the value under it.</summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (Clicked(position))
            {
                value = leftValue + (rightValue - leftValue) * (Input.mousePosition.x - position.x) / position.width;
            }
            Note("Slider", position, value.ToString("0.00", CultureInfo.InvariantCulture));
            return value;
        }

        public static void DrawTexture(Rect position, Texture2D image) => Note("Texture", position, image.Pixel.ToString());
    }

    public sealed class GUIStyle
    {
        public Font font;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
    }

    public sealed class GUIStyleState
    {
        public Color textColor;
    }

    public sealed class GUIContent
    {
        internal readonly string text;

        public GUIContent(string text) => this.text = text;
    }
}
