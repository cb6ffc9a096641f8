// Stand-in for the engine: the display's size, mode and resolutions. Nothing is drawn.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; }

        public static int height { get; private set; }

        public static FullScreenMode fullScreenMode { get; private set; }

        public static Resolution[] resolutions { get; private set; }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }

        /// <summary>
        /// A new start fills the display's last, largest resolution in a full-screen window.
        /// </summary>
        internal static void Reset(Resolution[] display)
        {
            resolutions = display;
            SetResolution(display[^1].width, display[^1].height, FullScreenMode.FullScreenWindow);
        }
    }
}
