// Stand-in for the engine: the player loop. It wakes objects, runs frames at about 60 a second,
// steps coroutines, sends trigger messages and destroys objects. The start calls Start, Frame and
// Stop, which the engine does by itself.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private const double FrameSeconds = 1.0 / 60.0;

        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<MonoBehaviour> _enabled = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Stopwatch _clock = new Stopwatch();
        private static List<MonoBehaviour> _starting = new List<MonoBehaviour>();
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
        private static LoopContext _context;
        private static SynchronizationContext _previousContext;
        private static bool _quitRequested;

        public static bool IsRunning { get; private set; }

        /// <summary>
        /// Starts the player with the display's resolutions, the last one being the screen's own.
        /// </summary>
        public static void Start(params Resolution[] display)
        {
            // async void methods resume on this thread between frames, as in the engine.
            _previousContext = SynchronizationContext.Current;
            _context = new LoopContext();
            SynchronizationContext.SetSynchronizationContext(_context);

            PlayerPrefs.Reload();
            Screen.Reset(display);
            Keyboard.current = new Keyboard();
            _quitRequested = false;
            IsRunning = true;
            _clock.Restart();
        }

        public static void Frame()
        {
            if (!IsRunning)
                return;

            double wait = FrameSeconds - _clock.Elapsed.TotalSeconds;

            if (wait > 0)
                Thread.Sleep(TimeSpan.FromSeconds(wait));

            // Capped as the engine caps it, so a long pause does not leap the game forward.
            Time.NextFrame((float)Math.Min(_clock.Elapsed.TotalSeconds, 1.0 / 3.0));
            _clock.Restart();

            Keyboard.current.NextFrame();
            _context.Run();
            SendTriggers();
            RunStarts();

            // Only Update is sent each frame, in the order the scripts were last enabled rather
            // than by execution order; the engine also sends FixedUpdate and LateUpdate and runs
            // Update in execution order.
            foreach (MonoBehaviour behaviour in _enabled.ToArray())
            {
                if (behaviour._enabled && behaviour._started)
                    Send(behaviour, "Update");
            }

            foreach (Coroutine routine in _coroutines.ToArray())
            {
                if (!routine.Done && !routine.AtEndOfFrame && routine.LastFrame != Time.frameCount && Time.time >= routine.ResumeTime)
                    routine.Step();
            }

            SceneManager.Advance();

            foreach (Coroutine routine in _coroutines.ToArray())
            {
                if (!routine.Done && routine.AtEndOfFrame)
                    routine.Step();
            }

            _coroutines.RemoveAll(routine => routine.Done);

            while (_destroyQueue.Count > 0)
            {
                Object obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }

            if (_quitRequested)
                Stop();
        }

        /// <summary>
        /// Ends the player: every object is destroyed, as when the application quits.
        /// </summary>
        public static void Stop()
        {
            // No OnApplicationQuit is sent before the objects are destroyed, unlike the engine,
            // which sends it on quitting.
            foreach (Scene scene in SceneManager.Loaded)
            {
                foreach (GameObject root in scene.GetRootGameObjects())
                    DestroyNow(root);
            }

            SceneManager.Reset();
            _enabled.Clear();
            _starting.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _touching.Clear();
            SynchronizationContext.SetSynchronizationContext(_previousContext);
            IsRunning = false;
        }

        internal static void RequestQuit() => _quitRequested = true;

        /// <summary>
        /// What the player would hear or see happen, and the log, printed as it happens.
        /// </summary>
        internal static void Print(string line)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}s] {1}", Time.time, line));
        }

        internal static IEnumerable<T> Live<T>()
        {
            return SceneManager.Loaded
                .SelectMany(scene => scene.GetRootGameObjects())
                .SelectMany(root => root.GetComponentsInChildren<T>());
        }

        /// <summary>
        /// Brings the scripts under the objects in line with whether they run: Awake once, then
        /// OnEnable or OnDisable, in execution order.
        /// </summary>
        internal static void Refresh(params GameObject[] roots)
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

            foreach (GameObject root in roots)
                root.Collect(behaviours, true);

            foreach (MonoBehaviour behaviour in behaviours.OrderBy(Order))
            {
                if (behaviour._destroyed)
                    continue;

                if (behaviour.gameObject.IsRunning && !behaviour._awake)
                {
                    behaviour._awake = true;
                    Send(behaviour, "Awake");
                }

                bool running = behaviour.gameObject.IsRunning;

                if (running && !behaviour._enabled)
                {
                    behaviour._enabled = true;
                    _enabled.Add(behaviour);
                    Send(behaviour, "OnEnable");

                    if (!behaviour._started)
                        _starting.Add(behaviour);
                }
                else if (!running && behaviour._enabled)
                {
                    Disable(behaviour);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            _coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj != null && !_destroyQueue.Contains(obj))
                _destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
                return;

            GameObject target = obj as GameObject;
            Component[] parts = target is not null ? target.GetComponentsInChildren<Component>(true) : new[] { (Component)obj };

            if (target is not null)
            {
                foreach (Component part in parts)
                    part.gameObject._destroyed = true;
            }

            MonoBehaviour[] behaviours = parts.OfType<MonoBehaviour>().ToArray();

            foreach (MonoBehaviour behaviour in behaviours.Where(b => b._enabled))
                Disable(behaviour);

            foreach (MonoBehaviour behaviour in behaviours.Where(b => b._awake))
                Send(behaviour, "OnDestroy");

            foreach (Component part in parts)
                part._destroyed = true;

            if (target is not null)
                target.transform.Detach();
            else
                ((Component)obj).gameObject._components.Remove((Component)obj);
        }

        internal static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            Type type = behaviour.GetType();

            if (!_messages.TryGetValue((type, message), out MethodInfo method))
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

                for (Type owner = type; method == null && owner != typeof(MonoBehaviour); owner = owner.BaseType)
                    method = owner.GetMethod(message, flags);

                _messages[(type, message)] = method;
            }

            if (method == null)
                return;

            // An exception in a script is logged and the frame goes on, as in the engine.
            try
            {
                method.Invoke(behaviour, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogError(exception.InnerException);
            }
        }

        private static void Disable(MonoBehaviour behaviour)
        {
            behaviour._enabled = false;
            _enabled.Remove(behaviour);

            // Coroutines end when their object is deactivated.
            foreach (Coroutine routine in _coroutines.Where(r => r.Owner == behaviour))
                routine.Done = true;

            Send(behaviour, "OnDisable");
        }

        private static int Order(MonoBehaviour behaviour)
        {
            return behaviour.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
        }

        private static void RunStarts()
        {
            while (_starting.Count > 0)
            {
                List<MonoBehaviour> batch = _starting;
                _starting = new List<MonoBehaviour>();

                foreach (MonoBehaviour behaviour in batch.OrderBy(Order))
                {
                    if (!behaviour._enabled || behaviour._started)
                        continue;

                    behaviour._started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        /// <summary>
        /// OnTriggerEnter goes to both objects when a collider starts to overlap a trigger.
        /// </summary>
        private static void SendTriggers()
        {
            // Overlaps are checked once a frame from collider bounds, with no Rigidbody needed and
            // only OnTriggerEnter sent; the engine checks in its physics step, needs a Rigidbody
            // on one side and also sends OnTriggerStay and OnTriggerExit.
            Collider[] colliders = Live<Collider>().ToArray();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders)
                {
                    if (other.gameObject == trigger.gameObject || !Physics.Overlap(trigger.Bounds, other.Bounds))
                        continue;

                    touching.Add((trigger, other));

                    if (_touching.Contains((trigger, other)))
                        continue;

                    SendToObject(trigger.gameObject, other);
                    SendToObject(other.gameObject, trigger);
                }
            }

            _touching = touching;
        }

        private static void SendToObject(GameObject target, Collider other)
        {
            foreach (MonoBehaviour behaviour in target._components.OfType<MonoBehaviour>().ToArray())
            {
                // Only enabled scripts get OnTriggerEnter here, while the engine sends trigger
                // messages to disabled scripts too.
                if (behaviour._enabled)
                    Send(behaviour, "OnTriggerEnter", other);
            }
        }

        private sealed class LoopContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> _posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state) => _posted.Enqueue((callback, state));

            public void Run()
            {
                int count = _posted.Count;

                while (count-- > 0 && _posted.TryDequeue(out (SendOrPostCallback callback, object state) item))
                {
                    try
                    {
                        item.callback(item.state);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogError(exception);
                    }
                }
            }
        }
    }
}
