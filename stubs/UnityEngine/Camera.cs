// Stand-in for the engine: a camera; nothing is drawn, its transform is where it looks from.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
    }
}
