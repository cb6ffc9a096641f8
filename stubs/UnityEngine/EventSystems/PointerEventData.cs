// Stand-in for the UI package: where the pointer is.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }

        /// <summary>
        /// None for an overlay UI.
        /// </summary>
        public Camera enterEventCamera { get; }
    }
}
