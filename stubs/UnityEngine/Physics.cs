// Stand-in for the engine: overlap queries over the colliders of active objects, as axis-aligned
// boxes.
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// The orientation is not used: every box is taken as axis-aligned.
        /// </summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return EngineLoop.Live<Collider>()
                .Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)
                .Where(c => !(c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore))
                .Where(c => Overlap(c.Bounds, (center, halfExtents)))
                .ToArray();
        }

        internal static bool Overlap((Vector3 center, Vector3 extents) a, (Vector3 center, Vector3 extents) b)
        {
            return Mathf.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x
                && Mathf.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y
                && Mathf.Abs(a.center.z - b.center.z) < a.extents.z + b.extents.z;
        }
    }
}
