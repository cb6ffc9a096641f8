// Stand-in for the engine: draws its object; here it only keeps the per-renderer properties.
namespace UnityEngine
{
    public sealed class Renderer : Component
    {
        private readonly MaterialPropertyBlock _properties = new MaterialPropertyBlock();

        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyFrom(_properties);

        public void SetPropertyBlock(MaterialPropertyBlock properties) => _properties.CopyFrom(properties);
    }
}
