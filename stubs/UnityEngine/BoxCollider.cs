// Stand-in for the engine: a box-shaped collider centred on its object.
namespace UnityEngine
{
    public sealed class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;

        internal override (Vector3 center, Vector3 extents) Bounds => (transform.position, Vector3.Scale(size, transform.lossyScale) * 0.5f);
    }
}
