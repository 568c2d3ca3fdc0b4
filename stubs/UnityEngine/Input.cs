// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine is not available here): input state set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        LeftShift = 304
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseButtons = new HashSet<int>();
        static Touch[] currentTouches = new Touch[0];

        // Settable by the host.
        public static Vector3 mousePosition { get; set; }
        public static int touchCount => currentTouches.Length;
        public static Touch[] touches => (Touch[])currentTouches.Clone();

        /// <summary>
        /// An axis the host never set reads 0 here, while Unity throws an ArgumentException for an
        /// axis name missing from its Input Manager; values also come back unsmoothed.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButton(int button) => mouseButtons.Contains(button);

        // Host side.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) keys.Add(key); else keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (down) mouseButtons.Add(button); else mouseButtons.Remove(button);
        }

        public static void SetTouches(params Touch[] touchesNow)
        {
            currentTouches = touchesNow;
        }

        public static void ResetAll()
        {
            axes.Clear();
            keys.Clear();
            mouseButtons.Clear();
            currentTouches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
