// Stand-in for Unity's UnityEngine.Input (not the engine): no keyboard or touch headless; the start's commands press the UI instead, and hold the mouse button through a drag.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        // The keys the start's input presses (a key pressed and let go within one frame): down for the next frame, up after it.
        static readonly System.Collections.Generic.HashSet<KeyCode> s_KeysDown = new System.Collections.Generic.HashSet<KeyCode>();
        public static void PressKey(KeyCode key) { s_KeysDown.Add(key); }
        internal static void EndFrame() { s_KeysDown.Clear(); }
        // The buttons the start's input holds down (e.g. through a drag across the board); none otherwise.
        static readonly bool[] s_MouseButtons = new bool[3];
        public static bool GetMouseButton(int button) { return button >= 0 && button < s_MouseButtons.Length && s_MouseButtons[button]; }
        public static void SetMouseButton(int button, bool down) { s_MouseButtons[button] = down; }
        public static bool anyKey { get { return false; } }
        public static bool anyKeyDown { get { return false; } }
        // Where the start's input puts the finger (its screen point; the origin unless it moves it, as while it carries a held card).
        static Vector3 s_MousePosition;
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static void SetMousePosition(Vector3 position) { s_MousePosition = position; }
        public static int touchCount { get { return 0; } }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Portrait; } }
        public static Touch GetTouch(int index) { throw new System.ArgumentException("Index out of bounds."); }
    }
}
