// Replacement for the injection library: runs a scene's installers when it loads and injects every
// script of the scene before any of them wakes.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    [DefaultExecutionOrder(-9999)]
    public sealed class SceneContext : MonoBehaviour
    {
        [SerializeField] private List<MonoInstaller> _monoInstallers = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        private void Awake()
        {
            GameObject[] roots = gameObject.scene.GetRootGameObjects();
            Container = new DiContainer(roots);

            foreach (MonoInstaller installer in _monoInstallers)
                installer.Install(Container);

            foreach (GameObject root in roots)
            {
                foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                    Container.Inject(behaviour);
            }

            foreach (IInitializable initializable in Container.ResolveAll<IInitializable>())
                initializable.Initialize();
        }
    }
}
