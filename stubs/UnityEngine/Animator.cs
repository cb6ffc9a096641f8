// Stand-in for the engine: plays animation states. There is no renderer: each state played is
// printed.
namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        public void Play(string stateName)
        {
            EngineLoop.Print($"animation: {gameObject.name} plays {stateName}");
        }
    }
}
