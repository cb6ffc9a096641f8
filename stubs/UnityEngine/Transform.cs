// Stand-in for the engine: position, rotation and scale in a hierarchy of children.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => _parent;

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// This matches only an exact name among direct children, while the engine also takes a
        /// slash-separated path such as "Panel/Label" and walks down it.
        /// </summary>
        public Transform Find(string n) => _children.FirstOrDefault(child => child.gameObject.name == n);

        internal Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 position) => this.position + rotation * Vector3.Scale(lossyScale, position);

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (position - this.position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        /// <summary>
        /// The child joins the parent's scene; a root stays in its own or goes into the one being
        /// played.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            GameObject child = gameObject;
            Scene scene = parent is null ? child._scene ?? SceneManager.CreationScene : parent.gameObject._scene;

            Detach();
            _parent = parent;

            if (parent is null)
                scene?.Roots.Add(child);
            else
                parent._children.Add(this);

            child.SetScene(scene);

            // Only position and rotation are restored, and localScale stays as it was, while the
            // engine also changes localScale so the world scale stays.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }

            EngineLoop.Refresh(child);
        }

        internal void Detach()
        {
            if (_parent is not null)
                _parent._children.Remove(this);
            else
                gameObject._scene?.Roots.Remove(gameObject);

            _parent = null;
        }

        /// <summary>
        /// Walks a copy, so children may be added or removed during the walk.
        /// </summary>
        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
    }
}
