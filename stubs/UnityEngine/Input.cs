// Stand-in for Unity's Input: state that the host sets through Host.SetMouse, SetTouches and
// SetKey. Button and key edges, and touch phases, hold for the one frame after the change.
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

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// The members are numbered 0, 1, 2 and so on. Unity's KeyCode uses other values (Space is 32,
    /// A is 97), so casts between int and KeyCode differ.
    /// </summary>
    public enum KeyCode
    {
        None, Space, Return, Escape, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        /// <summary>Settable in the stand-in: the host turns the device.</summary>
        public Quaternion attitude { get; set; } = Quaternion.identity;
    }

    public static class Input
    {
        private static Vector3 pendingMouse;
        private static bool pendingButton;
        private static bool button, buttonDown, buttonUp;
        private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static Touch[] pendingTouches;
        private static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        /// <summary>
        /// Only button 0 is simulated, so buttons 1 and 2 always read false here. Unity reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int b) { return b == 0 && button; }
        public static bool GetMouseButtonDown(int b) { return b == 0 && buttonDown; }
        public static bool GetMouseButtonUp(int b) { return b == 0 && buttonUp; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }

        /// <summary>The default Input Manager axes "Horizontal" and "Vertical" (keys, no smoothing).</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal")
                return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical")
                return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
            throw new System.ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        private static float Axis(KeyCode a, KeyCode b)
        {
            return keys.Contains(a) || keys.Contains(b) ? 1f : 0f;
        }

        internal static void Reset()
        {
            pendingMouse = mousePosition = Vector3.zero;
            pendingButton = button = buttonDown = buttonUp = false;
            pendingKeys.Clear();
            keys.Clear();
            keysDown.Clear();
            keysUp.Clear();
            pendingTouches = null;
            current = new Touch[0];
            gyro = new Gyroscope();
        }

        internal static void SetMouse(Vector3 position, bool down)
        {
            pendingMouse = position;
            pendingButton = down;
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
                pendingKeys.Add(key);
            else
                pendingKeys.Remove(key);
        }

        internal static void SetTouches(Touch[] t)
        {
            pendingTouches = t;
        }

        /// <summary>Start of a frame: the host's changes become this frame's input.</summary>
        internal static void NextFrame()
        {
            mousePosition = pendingMouse;
            buttonDown = pendingButton && !button;
            buttonUp = !pendingButton && button;
            button = pendingButton;
            keysDown.Clear();
            keysUp.Clear();
            foreach (KeyCode k in pendingKeys)
                if (!keys.Contains(k))
                    keysDown.Add(k);
            foreach (KeyCode k in keys)
                if (!pendingKeys.Contains(k))
                    keysUp.Add(k);
            keys.Clear();
            keys.UnionWith(pendingKeys);
            if (pendingTouches != null)
            {
                current = pendingTouches;
                pendingTouches = null;
                return;
            }
            // No change from the host: ended touches lift, the others hold still.
            List<Touch> held = new List<Touch>();
            foreach (Touch t in current)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                    continue;
                Touch s = t;
                s.phase = TouchPhase.Stationary;
                s.deltaPosition = Vector2.zero;
                held.Add(s);
            }
            current = held.ToArray();
        }
    }
}
