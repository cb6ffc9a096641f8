// Stand-in for the engine: the base of the colliders that Physics looks at.
namespace UnityEngine
{
    public class Collider : Component
    {
        [field: SerializeField] public bool isTrigger { get; set; }

        /// <summary>
        /// The world centre and half size of the collider, axis-aligned.
        /// </summary>
        internal virtual (Vector3 center, Vector3 extents) Bounds => (transform.position, Vector3.zero);
    }
}
