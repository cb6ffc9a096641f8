// Stand-in for the engine: a material asset. The start's materials are blank placeholders with a
// name.
namespace UnityEngine
{
    public sealed class Material : Object
    {
    }
}
