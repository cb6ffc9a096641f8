// Stand-in for the engine: the base of every engine object, with its null rules and copying.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        public string name { get; set; }

        /// <summary>
        /// A destroyed object compares equal to null, as in the engine.
        /// </summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x._destroyed;
            bool yNull = y is null || y._destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => exists != null;

        /// <summary>
        /// A destroyed object's Equals(null) gives false here, while in the engine Equals compares
        /// as == does and so gives true.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => EngineLoop.DestroyLater(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            // A child object is detached and kept as a new root here, while the engine keeps only
            // root objects and warns for a child.
            SceneManagement.SceneManager.Persist(target as GameObject ?? ((Component)target).gameObject);
        }

        /// <summary>
        /// Active components of the type in the loaded scenes.
        /// </summary>
        public static T[] FindObjectsByType<T>() where T : Object => EngineLoop.Live<T>().ToArray();

        /// <summary>
        /// Copies the hierarchy with its serialized fields; references inside it point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, copies);
            clone.name = original.name + "(Clone)";

            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopySerialized(pair.Key, pair.Value, copies);
            }

            clone.transform.SetParent(parent, false);
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> copies)
        {
            Type[] transformType = { original.transform.GetType() };
            GameObject clone = new GameObject(original.name, null, transformType);
            clone._activeSelf = original.activeSelf;
            clone.layer = original.layer;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            clone.transform.localScale = original.transform.localScale;
            copies[original] = clone;
            copies[original.transform] = clone.transform;

            foreach (Component component in original._components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                copies[component] = copy;
            }

            foreach (Transform child in original.transform)
                CloneTree(child.gameObject, copies).transform.SetParent(clone.transform, false);

            return clone;
        }

        /// <summary>
        /// Serialized fields are public ones and those marked SerializeField, as the engine saves them.
        /// </summary>
        private static void CopySerialized(object from, object to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

                foreach (FieldInfo field in type.GetFields(flags))
                {
                    // Public fields marked NonSerialized are copied here too, though the engine
                    // does not save them.
                    if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        field.SetValue(to, CopyValue(field.GetValue(from), copies));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object reference:
                    return copies.TryGetValue(reference, out Object copy) ? copy : reference;
                case Array array:
                    Array arrayCopy = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), copies), i);
                    return arrayCopy;
                case IList list:
                    IList listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list)
                        listCopy.Add(CopyValue(item, copies));
                    return listCopy;
            }

            Type type = value.GetType();

            // A struct is returned as it is, so a component reference inside a serializable struct
            // still points at the original, where the engine points it at the copy.
            if (type.IsValueType || type == typeof(string) || !type.IsDefined(typeof(SerializableAttribute), false))
                return value;

            object instance = Activator.CreateInstance(type, true);
            CopySerialized(value, instance, copies);
            return instance;
        }
    }
}
