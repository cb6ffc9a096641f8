// Stand-in for the engine: the UI's canvas.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// The start places every UI element itself, so there is no layout to bring up to date.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }
}
