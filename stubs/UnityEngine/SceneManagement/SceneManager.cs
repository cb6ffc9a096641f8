// Stand-in for the engine: loads scenes by name. Engine scene files are not written: the start
// registers, for each name, code that builds the scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static readonly List<(AsyncOperation operation, string name)> _loads = new List<(AsyncOperation, string)>();
        private static Scene _persistent = new Scene("DontDestroyOnLoad") { isLoaded = true };
        private static Scene _active;
        private static Scene _building;

        /// <summary>
        /// Where a new object goes: the scene being built, else the one being played.
        /// </summary>
        internal static Scene CreationScene => _building ?? _active;

        internal static IEnumerable<Scene> Loaded => _active == null ? new[] { _persistent } : new[] { _persistent, _active };

        public static void Register(string sceneName, Action build) => _builders[sceneName] = build;

        public static Scene GetActiveScene() => _active;

        /// <summary>
        /// Null for a name that no scene has.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!_builders.ContainsKey(sceneName))
                return null;

            AsyncOperation operation = new AsyncOperation();
            _loads.Add((operation, sceneName));
            return operation;
        }

        internal static void Persist(GameObject root)
        {
            root.transform.Detach();
            _persistent.Roots.Add(root);
            root.SetScene(_persistent);
        }

        /// <summary>
        /// A load takes a frame to reach 0.9; once allowed, the old scene's objects go, those kept
        /// by DontDestroyOnLoad stay, and the new scene is built and woken.
        /// </summary>
        internal static void Advance()
        {
            foreach ((AsyncOperation operation, string name) load in _loads.ToArray())
            {
                if (load.operation.progress < 0.9f)
                {
                    load.operation.progress = 0.9f;
                    continue;
                }

                if (!load.operation.allowSceneActivation)
                    continue;

                _loads.Remove(load);

                if (_active != null)
                {
                    foreach (GameObject root in _active.GetRootGameObjects())
                        EngineLoop.DestroyNow(root);
                }

                _active = new Scene(load.name);
                _building = _active;
                _builders[load.name]();
                _building = null;
                _active.isLoaded = true;
                load.operation.progress = 1f;

                EngineLoop.Print("scene loaded: " + load.name);
                EngineLoop.Refresh(_active.GetRootGameObjects());
            }
        }

        internal static void Reset()
        {
            _loads.Clear();
            _active = null;
            _persistent = new Scene("DontDestroyOnLoad") { isLoaded = true };
        }
    }
}
