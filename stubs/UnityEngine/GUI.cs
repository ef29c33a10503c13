// Plain stand-in for the Unity engine: the immediate-mode GUI (called from OnGUI once a frame), driven by what the host queued.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Controls record what they draw; a button returns true, a text field the text, a toggle the flipped
    /// value, when the host queued that input (applied once, at the next control that matches).</summary>
    public static class GUI
    {
        private static readonly List<string> _drawing = new List<string>();
        private static int _field;

        internal static readonly List<string> Clicks = new List<string>();
        internal static readonly List<string> Toggles = new List<string>();
        internal static readonly Dictionary<int, string> Typed = new Dictionary<int, string>();
        internal static IReadOnlyList<string> Drawn = new List<string>();

        internal static void BeginPass()
        {
            _drawing.Clear();
            _field = 0;
        }

        internal static void EndPass() => Drawn = _drawing.ToArray();

        internal static void Clear()
        {
            Clicks.Clear();
            Toggles.Clear();
            Typed.Clear();
            Drawn = new List<string>();
        }

        public static bool Button(Rect position, string text)
        {
            _drawing.Add("[" + text + "]");
            return Clicks.Remove(text);
        }

        public static void Label(Rect position, string text) => _drawing.Add(text);

        public static string TextField(Rect position, string text)
        {
            if (Typed.Remove(_field++, out string typed))
            {
                text = typed;
            }
            _drawing.Add("<" + text + ">");
            return text;
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            value ^= Toggles.Remove(text);
            _drawing.Add((value ? "[x] " : "[ ] ") + text);
            return value;
        }
    }

    public static partial class Host
    {
        /// <summary>Queues a click on the GUI button with that label.</summary>
        public static void GuiClick(string label) => GUI.Clicks.Add(label);

        /// <summary>Queues text typed into a GUI text field, by its order among the text fields of one OnGUI pass (from 0).</summary>
        public static void GuiType(int field, string text) => GUI.Typed[field] = text;

        /// <summary>Queues a click on the GUI toggle with that label.</summary>
        public static void GuiToggle(string label) => GUI.Toggles.Add(label);

        /// <summary>What the last frame's OnGUI drew: "[label]" buttons, "&lt;text&gt;" fields, "[x] label" toggles, labels.</summary>
        public static IReadOnlyList<string> GuiDrawn => GUI.Drawn;
    }
}
