// Stand-in for UnityEngine.Input: the mouse, the touches and the keys are what a test or the host
// sets; no device is read. The entry for tests and the host (not part of Unity's API):
//   Input.mousePosition = p                      where the pointer is (screen pixels)
//   Input.PressMouseButton(b), ReleaseMouseButton(b)
//                                                the button goes down or up; GetMouseButtonDown/Up
//                                                report it during the next frame run, GetMouseButton
//                                                from the press until the release
//   Input.SetTouches(t...)                       the touches every frame reports until set again
//   Input.PressKey(k)                            a tap: GetKeyDown and GetKey report it during the
//                                                next frame run, GetKeyUp during the one after
//   Input.HoldKey(k), ReleaseKey(k)              the key goes down or up; GetKeyDown/Up report it
//                                                during the next frame run, GetKey from the press
//                                                until the release
//   Input.SetAxis(name, v)                       the value GetAxis(name) reports until set again
//                                                (0 for an axis never set)
// EngineHost.Reset clears all of it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, A = 97, D = 100, L = 108, S = 115, U = 117, O = 111, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftControl = 306
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        /// <summary>How far the touch moved since the last frame, as set.</summary>
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3];
        static readonly int[] downFrame = { -1, -1, -1 }, upFrame = { -1, -1, -1 };
        static Touch[] currentTouches = new Touch[0];
        // per key: the frame it goes down, the frame it goes up (-1: none), and whether it stays held
        static readonly Dictionary<KeyCode, (int down, int up, bool held)> keys = new Dictionary<KeyCode, (int, int, bool)>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch GetTouch(int index) { return currentTouches[index]; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return downFrame[button] == Time.frameCount; }
        public static bool GetMouseButtonUp(int button) { return upFrame[button] == Time.frameCount; }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
        public static bool GetKeyDown(KeyCode key) { return keys.TryGetValue(key, out var k) && k.down == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return keys.TryGetValue(key, out var k) && k.up == Time.frameCount; }
        /// <summary>From the frame it goes down until the frame it goes up.</summary>
        public static bool GetKey(KeyCode key)
        {
            if (!keys.TryGetValue(key, out var k) || k.down < 0 || Time.frameCount < k.down) return false;
            return k.held || (k.up >= 0 && Time.frameCount < k.up);
        }

        public static void PressMouseButton(int button) { held[button] = true; downFrame[button] = Time.frameCount + 1; }
        public static void ReleaseMouseButton(int button) { held[button] = false; upFrame[button] = Time.frameCount + 1; }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetTouches(params Touch[] touches) { currentTouches = touches ?? new Touch[0]; }
        public static void PressKey(KeyCode key) { keys[key] = (Time.frameCount + 1, Time.frameCount + 2, false); }
        public static void HoldKey(KeyCode key) { keys[key] = (Time.frameCount + 1, -1, true); }
        public static void ReleaseKey(KeyCode key)
        {
            int down = keys.TryGetValue(key, out var k) ? k.down : -1;
            keys[key] = (down, Time.frameCount + 1, false);
        }

        internal static void Clear()
        {
            for (int i = 0; i < held.Length; i++) { held[i] = false; downFrame[i] = upFrame[i] = -1; }
            currentTouches = new Touch[0];
            keys.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
