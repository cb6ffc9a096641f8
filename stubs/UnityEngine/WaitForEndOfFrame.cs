// Stand-in for the engine: a coroutine waits for the end of the current frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame
    {
    }
}
