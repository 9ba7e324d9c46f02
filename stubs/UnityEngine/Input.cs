// Stand-in for the Unity engine: Unity is not on these machines.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keyboard, mouse and touch state of the current frame, fed by the player through PlayerLoop (SetKey, PressKey,
    /// SetMouseButton, SetMousePosition, SetTouches). Changes fed between frames show from the next frame on.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly List<KeyValuePair<KeyCode, bool>> s_KeyQueue = new List<KeyValuePair<KeyCode, bool>>();
        private static readonly HashSet<KeyCode> s_AutoRelease = new HashSet<KeyCode>();
        private static readonly List<KeyCode> s_ReleaseNow = new List<KeyCode>();
        private static readonly bool[] s_MouseHeld = new bool[3];
        private static readonly bool[] s_MouseDown = new bool[3];
        private static readonly bool[] s_MouseUp = new bool[3];
        private static readonly List<KeyValuePair<int, bool>> s_MouseQueue = new List<KeyValuePair<int, bool>>();
        private static Touch[] s_Touches = new Touch[0];
        internal static Touch[] s_PendingTouches;
        internal static Vector3 s_MousePosition;

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }



        /// <summary>Text typed this frame: nothing is typed into the game here.</summary>
        public static string inputString
        {
            get { return string.Empty; }
        }

        /// <summary>No joystick or axis input here.</summary>
        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < 3 && s_MouseHeld[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < 3 && s_MouseDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < 3 && s_MouseUp[button];
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }


        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        internal static void Queue(KeyCode key, bool held, bool autoRelease)
        {
            s_KeyQueue.Add(new KeyValuePair<KeyCode, bool>(key, held));
            if (autoRelease)
            {
                s_AutoRelease.Add(key);
            }
        }

        internal static void QueueMouse(int button, bool held)
        {
            s_MouseQueue.Add(new KeyValuePair<int, bool>(button, held));
        }

        /// <summary>Applies what was fed since the last frame.</summary>
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_MouseDown[i] = false;
                s_MouseUp[i] = false;
            }
            KeyCode[] releases = s_ReleaseNow.ToArray();
            s_ReleaseNow.Clear();
            foreach (KeyCode key in releases)
            {
                ApplyKey(key, false);
            }
            foreach (KeyValuePair<KeyCode, bool> change in s_KeyQueue)
            {
                ApplyKey(change.Key, change.Value);
                if (change.Value && s_AutoRelease.Remove(change.Key))
                {
                    s_ReleaseNow.Add(change.Key);
                }
            }
            s_KeyQueue.Clear();
            foreach (KeyValuePair<int, bool> change in s_MouseQueue)
            {
                int button = change.Key;
                if (button < 0 || button >= 3 || s_MouseHeld[button] == change.Value)
                {
                    continue;
                }
                s_MouseHeld[button] = change.Value;
                if (change.Value)
                {
                    s_MouseDown[button] = true;
                }
                else
                {
                    s_MouseUp[button] = true;
                }
            }
            s_MouseQueue.Clear();
            s_Touches = s_PendingTouches ?? new Touch[0];
            s_PendingTouches = null;
        }

        private static void ApplyKey(KeyCode key, bool held)
        {
            if (held && s_Held.Add(key))
            {
                s_Down.Add(key);
            }
            else if (!held && s_Held.Remove(key))
            {
                s_Up.Add(key);
            }
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_KeyQueue.Clear();
            s_AutoRelease.Clear();
            s_ReleaseNow.Clear();
            s_MouseQueue.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_MouseHeld[i] = false;
                s_MouseDown[i] = false;
                s_MouseUp[i] = false;
            }
            s_Touches = new Touch[0];
            s_PendingTouches = null;
            s_MousePosition = Vector3.zero;
        }
    }
}
