// Stand-in for the engine: a scene object holding components and, through its transform, children.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal Scene _scene;

        /// <summary>
        /// Goes into the scene being built or played; made before any scene, it is an asset.
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] components)
            : this(name, SceneManager.CreationScene, components)
        {
        }

        internal GameObject(string name, Scene scene, Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            _scene = scene;
            scene?.Roots.Add(this);

            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public Transform transform { get; }

        /// <summary>
        /// Any int is kept here, while the engine accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public Scene scene => _scene;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal bool IsRunning => !_destroyed && _scene != null && _scene.isLoaded && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;

            _activeSelf = value;
            EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            EngineLoop.Refresh(this);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
        }

        internal void Collect<T>(List<T> found, bool includeInactive)
        {
            // Only this object's own active flag is checked, not its parents', so a call on an
            // object under an inactive parent still finds components here; the engine goes by
            // activeInHierarchy and would find none.
            if (!includeInactive && !_activeSelf)
                return;

            found.AddRange(_components.OfType<T>());

            foreach (Transform child in transform)
                child.gameObject.Collect(found, includeInactive);
        }

        internal void SetScene(Scene scene)
        {
            _scene = scene;

            foreach (Transform child in transform)
                child.gameObject.SetScene(scene);
        }
    }
}
