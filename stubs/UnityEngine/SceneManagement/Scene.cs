// Stand-in for the engine: a loaded scene and its root objects.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public sealed class Scene
    {
        internal readonly List<GameObject> Roots = new List<GameObject>();

        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public bool isLoaded { get; internal set; }

        public GameObject[] GetRootGameObjects() => Roots.ToArray();
    }
}
