// Stand-in for Unity's input (UnityEngine): the host sets the keys held each frame. Not Unity: a
// plain stand-in.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        D,
        E,
        S,
        W,
        Alpha1,
        Alpha2,
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new();
        static HashSet<KeyCode> heldBefore = new();

        // Called by the host once before each frame.
        public static void SetKeys(IEnumerable<KeyCode> keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldBefore.Contains(key);
        }

        // "Horizontal" from A and D, "Vertical" from S and W, without smoothing.
        public static float GetAxis(string axisName)
        {
            return axisName == "Horizontal" ? Axis(KeyCode.D, KeyCode.A) : Axis(KeyCode.W, KeyCode.S);
        }

        static float Axis(KeyCode positive, KeyCode negative)
        {
            return (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
        }
    }
}
