// Stand-in for the engine: the base of components that the engine updates or draws.
namespace UnityEngine
{
    public class Behaviour : Component
    {
    }
}
