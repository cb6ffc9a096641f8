// Stand-in for the input package: the keyboard and the keys the game reads.
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// Only five keys here; the input package's Keyboard has every key.
    /// </summary>
    public class Keyboard
    {
        public static Keyboard current { get; internal set; }

        public KeyControl wKey { get; } = new KeyControl();
        public KeyControl aKey { get; } = new KeyControl();
        public KeyControl sKey { get; } = new KeyControl();
        public KeyControl dKey { get; } = new KeyControl();
        public KeyControl escapeKey { get; } = new KeyControl();

        internal void NextFrame()
        {
            foreach (KeyControl key in new[] { wKey, aKey, sKey, dKey, escapeKey })
                key.NextFrame();
        }
    }
}
