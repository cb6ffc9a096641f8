// Stand-in for the engine: screen points on UI elements.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// The UI is an overlay, drawn in screen units, so the screen point is the world point on the
        /// element's plane.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
