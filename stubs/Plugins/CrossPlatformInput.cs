// Stand-in for Standard Assets' CrossPlatformInputManager (UnityStandardAssets.CrossPlatformInput):
// virtual axes and buttons that the host sets, read by the game. Only the members the game calls,
// plus the host side: SetAxis(name, value), SetButtonDown(name) (down during the next frame), Reset().
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();   // name -> frame it was pressed for

        /// <summary>Host side: sets (and registers) a virtual axis.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// <summary>Host side: presses (and registers) a virtual button; GetButtonDown is true during the next frame.</summary>
        public static void SetButtonDown(string name) { buttons[name] = Time.frameCount + 1; }
        /// <summary>Host side: no axis or button registered.</summary>
        public static void Reset() { axes.Clear(); buttons.Clear(); }

        public static bool AxisExists(string name) { return axes.ContainsKey(name); }
        public static bool ButtonExists(string name) { return buttons.ContainsKey(name); }
        public static void SetAxisZero(string name) { axes[name] = 0f; }
        public static void SetButtonUp(string name) { buttons[name] = -1; }
        public static float GetAxisRaw(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static bool GetButtonDown(string name) { return buttons.TryGetValue(name, out int f) && f == Time.frameCount; }
    }
}
