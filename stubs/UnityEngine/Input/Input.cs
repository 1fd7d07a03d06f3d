// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode (UnityEngine): input comes only from the device methods of Player; the mouse follows the first finger, as on a phone.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    /// <summary>
    /// Only a few of Unity's key codes are defined, with Unity's numbers.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> s_NextTouches = new List<Touch>();
        static readonly HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static Vector3 s_MousePosition;
        static bool s_MouseDown, s_MouseHeld, s_MouseUp;

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is ever reported, since the mouse is the first finger.
            return button == 0 && s_MouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_MouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_MouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        // Device side: what the next frame will show.
        internal static void QueueTouch(Touch touch)
        {
            s_NextTouches.Add(touch);
        }

        internal static void QueueKey(KeyCode key)
        {
            s_NextKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            if (!multiTouchEnabled && s_NextTouches.Count > 1)
                s_NextTouches.RemoveRange(1, s_NextTouches.Count - 1);
            s_Touches = s_NextTouches.ToArray();
            s_NextTouches.Clear();
            s_Keys.Clear();
            s_Keys.UnionWith(s_NextKeys);
            s_NextKeys.Clear();
            if (s_Touches.Length > 0)
            {
                var first = s_Touches[0];
                s_MousePosition = new Vector3(first.position.x, first.position.y, 0);
                s_MouseDown = first.phase == TouchPhase.Began;
                s_MouseUp = first.phase == TouchPhase.Ended || first.phase == TouchPhase.Canceled;
                s_MouseHeld = !s_MouseUp;
            }
        }

        internal static void EndFrame()
        {
            s_Touches = new Touch[0];
            s_Keys.Clear();
            s_MouseDown = s_MouseHeld = s_MouseUp = false;
        }
    }
}
