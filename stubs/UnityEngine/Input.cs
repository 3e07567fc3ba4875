// Stand-in for Unity (UnityEngine): Input and KeyCode, the keyboard. Plain: a test puts the keys held down in
// Input.pressed; no device is read.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        C = 99,
        J = 106,
        S = 115,
        T = 116,
    }

    public static partial class Input
    {
        public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetKey(KeyCode key) => pressed.Contains(key);
    }
}
