// Stand-in for the engine: property values a renderer draws with, over its material's.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<int, Color> _colors = new Dictionary<int, Color>();

        public void SetColor(int nameID, Color value) => _colors[nameID] = value;

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            _colors.Clear();

            foreach (KeyValuePair<int, Color> pair in other._colors)
                _colors[pair.Key] = pair.Value;
        }
    }
}
