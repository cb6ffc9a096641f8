// Stand-in for the engine: whether a physics query sees triggers.
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }
}
