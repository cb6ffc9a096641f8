// Replacement for the injection library: a scene component that adds bindings to the container.
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour
    {
        protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();

        internal void Install(DiContainer container)
        {
            Container = container;
            InstallBindings();
        }
    }
}
