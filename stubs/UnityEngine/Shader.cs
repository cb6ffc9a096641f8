// Stand-in for the engine: shader property names to ids.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Shader
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!_ids.TryGetValue(name, out int id))
                _ids[name] = id = _ids.Count + 1;

            return id;
        }
    }
}
