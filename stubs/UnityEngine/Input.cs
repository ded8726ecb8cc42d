// Stand-in for the Unity engine: Input, its state set by the host through EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A key's or button's down and up edges last exactly one frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_HeldLastFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Presses = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_ReleaseAfterFrame = new HashSet<KeyCode>();
        static readonly bool[] s_Buttons = new bool[3];
        static readonly bool[] s_ButtonsLastFrame = new bool[3];
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Held.Contains(key) && !s_HeldLastFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !s_Held.Contains(key) && s_HeldLastFrame.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return IsButton(button) && s_Buttons[button] && !s_ButtonsLastFrame[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return IsButton(button) && !s_Buttons[button] && s_ButtonsLastFrame[button];
        }

        /// <summary>
        /// 0 unless the host set the axis.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            // An axis the host never set gives 0 in this stub, whereas Unity throws an
            // ArgumentException for an axis name that is not set up in its Input Manager.
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        static bool IsButton(int button)
        {
            return button >= 0 && button < s_Buttons.Length;
        }

        // Host side

        internal static void Press(KeyCode key)
        {
            s_Presses.Add(key);
        }

        internal static void SetKey(KeyCode key, bool held)
        {
            if (held)
                s_Held.Add(key);
            else
                s_Held.Remove(key);
        }

        internal static void SetMouseButton(int button, bool held)
        {
            if (IsButton(button))
                s_Buttons[button] = held;
        }

        internal static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        internal static void BeginFrame()
        {
            foreach (KeyCode key in s_Presses) {
                s_Held.Add(key);
                s_ReleaseAfterFrame.Add(key);
            }
            s_Presses.Clear();
        }

        internal static void EndFrame()
        {
            s_HeldLastFrame.Clear();
            s_HeldLastFrame.UnionWith(s_Held);
            s_Held.ExceptWith(s_ReleaseAfterFrame);
            s_ReleaseAfterFrame.Clear();
            s_Buttons.CopyTo(s_ButtonsLastFrame, 0);
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_HeldLastFrame.Clear();
            s_Presses.Clear();
            s_ReleaseAfterFrame.Clear();
            for (int i = 0; i < s_Buttons.Length; i++) {
                s_Buttons[i] = false;
                s_ButtonsLastFrame[i] = false;
            }
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
