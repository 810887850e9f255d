// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// Input: the mouse (one button) and keys the host sets for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only five key codes are defined, and they keep Unity's numeric values. Unity's KeyCode has
    /// many more members, so code that names any other key does not compile against this stub.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Mouse0 = 323
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static bool pendingDown;
        private static bool pendingUp;
        private static Vector3 pendingPosition;
        private static bool down;
        private static bool up;
        private static bool held;
        private static Vector3 position;

        public static Vector3 mousePosition
        {
            get { return position; }
        }

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false here. Unity reports the
        /// right and middle buttons for those numbers.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key) || (key == KeyCode.Mouse0 && down);
        }

        internal static void PointerDown(Vector2 screen)
        {
            pendingDown = true;
            pendingPosition = screen;
        }

        internal static void PointerMove(Vector2 screen)
        {
            pendingPosition = screen;
        }

        internal static void PointerUp(Vector2 screen)
        {
            pendingUp = true;
            pendingPosition = screen;
        }

        internal static void KeyDown(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        /// <summary>What the host set since the last frame becomes this frame's state.</summary>
        internal static void BeginFrame()
        {
            down = pendingDown;
            up = pendingUp;
            position = pendingPosition;
            if (down)
            {
                held = true;
            }
            if (up)
            {
                held = false;
            }
            keys.UnionWith(pendingKeys);
            pendingDown = false;
            pendingUp = false;
            pendingKeys.Clear();
        }

        /// <summary>Clears what lasts one frame only.</summary>
        internal static void EndFrame()
        {
            down = false;
            up = false;
            keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            pendingDown = false;
            pendingUp = false;
            pendingKeys.Clear();
            held = false;
            position = Vector3.zero;
            pendingPosition = Vector3.zero;
        }
    }
}
