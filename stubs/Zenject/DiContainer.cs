// Replacement for the injection library: bindings, constructor and [Inject] method injection, and
// prefabs created with their injections.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public sealed class DiContainer
    {
        private readonly Dictionary<Type, List<ConcreteBinder>> _contracts = new Dictionary<Type, List<ConcreteBinder>>();
        private readonly GameObject[] _sceneRoots;

        /// <summary>
        /// The scene's objects are those it was loaded with, so one that later keeps itself with
        /// DontDestroyOnLoad is still found.
        /// </summary>
        internal DiContainer(GameObject[] sceneRoots)
        {
            _sceneRoots = sceneRoots;
        }

        public ConcreteBinder Bind<TContract>() => Add(typeof(TContract), new[] { typeof(TContract) });

        public ConcreteBinder BindInterfacesAndSelfTo<T>() => Add(typeof(T), typeof(T).GetInterfaces().Append(typeof(T)));

        /// <summary>
        /// Throws, naming the type, when nothing is bound to it.
        /// </summary>
        public object Resolve(Type contract)
        {
            if (contract == typeof(DiContainer))
                return this;

            if (!_contracts.TryGetValue(contract, out List<ConcreteBinder> binders))
                throw new InvalidOperationException($"Unable to resolve type '{contract.Name}': nothing is bound to it.");

            // With several bindings for one contract this returns the first one's object, while
            // Zenject throws when a single resolve finds more than one match.
            return binders[0].GetInstance();
        }

        /// <summary>
        /// Only [Inject] methods are called here, on the type and on each of its base types, while
        /// Zenject also fills [Inject] fields and properties.
        /// </summary>
        public void Inject(object injectable)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

            for (Type type = injectable.GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(flags).Where(m => m.IsDefined(typeof(InjectAttribute))))
                    method.Invoke(injectable, method.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            }
        }

        /// <summary>
        /// The copy is injected before any of its scripts wakes.
        /// </summary>
        public GameObject InstantiatePrefab(UnityEngine.Object prefab, Transform parentTransform)
        {
            GameObject original = (GameObject)prefab;
            bool active = original.activeSelf;

            original.SetActive(false);
            GameObject clone = UnityEngine.Object.Instantiate(original, parentTransform);
            original.SetActive(active);

            foreach (MonoBehaviour behaviour in clone.GetComponentsInChildren<MonoBehaviour>(true))
                Inject(behaviour);

            clone.SetActive(active);
            return clone;
        }

        internal IEnumerable<T> ResolveAll<T>()
        {
            return _contracts.TryGetValue(typeof(T), out List<ConcreteBinder> binders)
                ? binders.Select(binder => (T)binder.GetInstance()).ToArray()
                : new T[0];
        }

        internal object Create(Type concrete, object[] arguments)
        {
            ConstructorInfo constructor = concrete.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            object[] parameters = constructor.GetParameters()
                .Select(p => arguments.FirstOrDefault(p.ParameterType.IsInstanceOfType) ?? Resolve(p.ParameterType))
                .ToArray();

            object instance = constructor.Invoke(parameters);
            Inject(instance);
            return instance;
        }

        internal Component FindInHierarchy(Type concrete)
        {
            Component[] found = _sceneRoots
                .SelectMany(root => root.GetComponentsInChildren<Component>(true))
                .Where(concrete.IsInstanceOfType)
                .ToArray();

            if (found.Length != 1)
                throw new InvalidOperationException($"Unable to resolve type '{concrete.Name}': {found.Length} found in the scene's hierarchy, one expected.");

            return found[0];
        }

        private ConcreteBinder Add(Type concrete, IEnumerable<Type> contracts)
        {
            ConcreteBinder binder = new ConcreteBinder(this, concrete);

            foreach (Type contract in contracts)
            {
                if (!_contracts.TryGetValue(contract, out List<ConcreteBinder> binders))
                    _contracts[contract] = binders = new List<ConcreteBinder>();

                binders.Add(binder);
            }

            return binder;
        }
    }
}
