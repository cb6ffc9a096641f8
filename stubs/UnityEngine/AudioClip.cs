// Stand-in for the engine: a sound asset. The start's clips are blank placeholders with a name.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }
}
