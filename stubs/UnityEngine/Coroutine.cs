// Stand-in for the engine: a running coroutine, with nested enumerators run in place.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _routines.Push(routine);
        }

        internal MonoBehaviour Owner { get; }
        internal bool Done { get; set; }
        internal bool AtEndOfFrame { get; private set; }
        internal float ResumeTime { get; private set; }
        internal int LastFrame { get; private set; }

        /// <summary>
        /// Runs to the next yield: null waits a frame, WaitForSeconds a time, WaitForEndOfFrame the
        /// frame's end, and a yielded IEnumerator runs to its end before the one that yielded it.
        /// </summary>
        internal void Step()
        {
            LastFrame = Time.frameCount;
            AtEndOfFrame = false;

            while (!Done && _routines.Count > 0)
            {
                IEnumerator routine = _routines.Peek();
                bool more;

                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception);
                    break;
                }

                if (!more)
                {
                    _routines.Pop();
                    continue;
                }

                if (routine.Current is IEnumerator nested)
                {
                    _routines.Push(nested);
                    continue;
                }

                ResumeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.Seconds : 0f;
                AtEndOfFrame = routine.Current is WaitForEndOfFrame;
                return;
            }

            Done = true;
        }
    }
}
