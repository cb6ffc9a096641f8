// Stand-in for the engine: the base of the game's scripts; EngineLoop calls their messages.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awake;
        internal bool _enabled;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.IsRunning)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{gameObject.name}' is inactive!");
                return null;
            }

            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Done = true;
        }
    }
}
