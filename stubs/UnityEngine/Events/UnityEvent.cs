// Stand-in for the engine: an event that UI controls raise.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);

        public void RemoveListener(UnityAction<T0> call) => _listeners.Remove(call);

        /// <summary>
        /// Only listeners added in code run; there are no persistent listeners set in the
        /// inspector, unlike the engine.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in _listeners.ToArray())
                listener(arg0);
        }
    }
}
