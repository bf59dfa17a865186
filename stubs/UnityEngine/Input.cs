// Stand-in for UnityEngine.Input: the mouse, the touches and the keys are what a test or the host
// sets; no device is read. The entry for tests and the host (not part of Unity's API):
//   Input.mousePosition = p                      where the pointer is (screen pixels)
//   Input.PressMouseButton(b), ReleaseMouseButton(b)
//                                                the button goes down or up; GetMouseButtonDown/Up
//                                                report it during the next frame run, GetMouseButton
//                                                from the press until the release
//   Input.SetTouches(t...)                       the touches every frame reports until set again
//   Input.PressKey(k)                            GetKeyDown reports it during the next frame run
// EngineHost.Reset clears all of it.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { U = 117 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3];
        static readonly int[] downFrame = { -1, -1, -1 }, upFrame = { -1, -1, -1 };
        static Touch[] currentTouches = new Touch[0];
        static KeyCode pressedKey;
        static int keyFrame = -1;

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch GetTouch(int index) { return currentTouches[index]; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return downFrame[button] == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return upFrame[button] == Time.frameCount; }
        public static bool GetKeyDown(KeyCode key) { return keyFrame == Time.frameCount && pressedKey == key; }

        public static void PressMouseButton(int button) { held[button] = true; downFrame[button] = Time.frameCount + 1; }
        public static void ReleaseMouseButton(int button) { held[button] = false; upFrame[button] = Time.frameCount + 1; }
        public static void SetTouches(params Touch[] touches) { currentTouches = touches ?? new Touch[0]; }
        public static void PressKey(KeyCode key) { pressedKey = key; keyFrame = Time.frameCount + 1; }

        internal static void Clear()
        {
            for (int i = 0; i < held.Length; i++) { held[i] = false; downFrame[i] = upFrame[i] = -1; }
            currentTouches = new Touch[0];
            keyFrame = -1;
            mousePosition = Vector3.zero;
        }
    }
}
