// Stand-in for UnityEngine (Unity engine): Input — nothing is pressed unless the host (a test) presses it; a press or release shows in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();

        static Input()
        {
            EngineHost.Resetting += () =>
            {
                held.Clear();
                downFrame.Clear();
                upFrame.Clear();
                mousePosition = Vector3.zero;
            };
        }

        // Settable by the host; Unity reads it from the device.
        public static Vector3 mousePosition { get; set; }

        // For the host: press (true) or release (false) a key; GetKeyDown/GetKeyUp report it during the next frame.
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed == held.Contains(key))
            {
                return;
            }

            if (pressed)
            {
                held.Add(key);
                downFrame[key] = Time.frameCount + 1;
            }
            else
            {
                held.Remove(key);
                upFrame[key] = Time.frameCount + 1;
            }
        }

        // For the host: mouse button 0 (left), 1 (right) or 2 (middle).
        public static void SetMouseButton(int button, bool pressed)
        {
            SetKey(KeyCode.Mouse0 + button, pressed);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return downFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return upFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        G = 103,
        H = 104,
        K = 107,
        L = 108,
        M = 109,
        Q = 113,
        R = 114,
        W = 119,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }
}
