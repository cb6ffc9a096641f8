// Stand-in for the engine: a coroutine waits this long in game time.
namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }

        internal float Seconds { get; }
    }
}
