// Stand-in for the engine: the transform of a UI element, placed in screen units.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
    }
}
