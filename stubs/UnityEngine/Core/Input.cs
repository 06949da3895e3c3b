// Stand-in for UnityEngine.Input: reads what the host set for the current frame (keys, mouse, touches).
// On a mouse press it sends OnMouseDown to the collider under the mouse, as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only four key codes are defined here. Unity's KeyCode covers the whole keyboard, mouse and
    /// joystick, and gives these four the same values.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27, J = 106, S = 115 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return touches.Length; } }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
        public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }
        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed) held.Remove(key);
        }

        internal static void SetMouse(Vector3 position, int button, bool pressed)
        {
            mousePosition = new Vector3(position.x, position.y, 0f);
            if (button < 0) return;
            if (pressed && !buttons[button]) buttonsDown[button] = true;
            if (!pressed && buttons[button]) buttonsUp[button] = true;
            buttons[button] = pressed;
        }

        internal static void SetTouches(Touch[] current) { touches = current ?? new Touch[0]; }

        internal static void DispatchMouseEvents()
        {
            // Only a press of the left button sends anything here, and the only message is
            // OnMouseDown. Unity also sends OnMouseUp, OnMouseDrag, OnMouseEnter, OnMouseOver and
            // OnMouseExit.
            if (!buttonsDown[0] || Camera.main == null) return;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(mousePosition), out RaycastHit hit))
                hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Presses and releases last for one frame; touches that ended or began change phase.</summary>
        internal static void EndFrame()
        {
            down.Clear();
            for (int i = 0; i < 3; i++) buttonsDown[i] = buttonsUp[i] = false;
            var left = new List<Touch>();
            foreach (Touch t in touches)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                Touch kept = t;
                kept.phase = TouchPhase.Stationary;
                kept.deltaPosition = Vector2.zero;
                left.Add(kept);
            }
            touches = left.ToArray();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            for (int i = 0; i < 3; i++) buttons[i] = false;
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
