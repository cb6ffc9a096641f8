// Stand-in for the input package: one key.
namespace UnityEngine.InputSystem.Controls
{
    public class KeyControl
    {
        private bool _pressed;

        public bool wasPressedThisFrame { get; private set; }

        /// <summary>
        /// What the device does: the key counts as pressed in the next frame.
        /// </summary>
        public void Press() => _pressed = true;

        internal void NextFrame()
        {
            wasPressedThisFrame = _pressed;
            _pressed = false;
        }
    }
}
