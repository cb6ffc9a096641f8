// Stand-in for the engine: a listener of a UnityEvent.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
