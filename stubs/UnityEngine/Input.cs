// A stand-in for the Unity engine: input that the host sets (pads, axes, held keys).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        UpArrow, DownArrow,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3,
        Joystick2Button0, Joystick2Button1, Joystick2Button2, Joystick2Button3,
        Joystick3Button0, Joystick3Button1, Joystick3Button2, Joystick3Button3,
        Joystick4Button0, Joystick4Button1, Joystick4Button2, Joystick4Button3,
    }

    public static class Input
    {
        /// <summary>The host's: connected gamepads, axis values, and each held key with the frame it went down in.</summary>
        public static int pads;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();

        public static void Hold(KeyCode key) => held.TryAdd(key, Engine.frameCount + 1);
        public static void Release(KeyCode key) => held.Remove(key);

        public static string[] GetJoystickNames() => Enumerable.Range(1, pads).Select(i => "Gamepad " + i).ToArray();
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        public static bool GetKey(KeyCode key) => held.ContainsKey(key);
        public static bool GetKeyDown(KeyCode key) => held.TryGetValue(key, out var frame) && frame == Engine.frameCount;
        public static bool anyKeyDown => held.ContainsValue(Engine.frameCount);
    }
}
