// Replacement for Control Freak 2's CF2Input: with no touch control on screen it reads the
// stand-in Input, by key code or by key name.
using System;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKey(KeyCode key) => Input.GetKey(key);
        public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
        public static bool GetKeyUp(KeyCode key) => Input.GetKeyUp(key);
        public static float GetAxisRaw(string axisName) => Input.GetAxisRaw(axisName);

        /// <summary>Key names as the engine writes them, such as "e", "=" and "-".</summary>
        public static bool GetKeyDown(string name) => GetKeyDown(name == "=" ? KeyCode.Equals : name == "-" ? KeyCode.Minus : Enum.Parse<KeyCode>(name, true));
    }
}
