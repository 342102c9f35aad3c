// Stand-in for the Unity engine's player loop, Time and coroutines. The engine is not here: the
// host and the tests call PlayerLoop.Frame to run one frame of every live script.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Object> _pendingDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();

        public static int frameCount { get; private set; }

        public static IEnumerable<GameObject> objects
        {
            get { return _objects.ToArray(); }
        }

        /// <summary>
        /// Runs one frame of realDeltaTime seconds: input edges, FixedUpdate, Start for scripts not
        /// yet started, Update, coroutines, LateUpdate, then the objects destroyed this frame.
        /// </summary>
        public static void Frame(float realDeltaTime)
        {
            frameCount++;
            Time.Advance(realDeltaTime);
            Input.NextFrame();

            // FixedUpdate runs exactly once per frame, whatever realDeltaTime and
            // Time.fixedDeltaTime are, and it runs before Start, so a new script's first
            // FixedUpdate comes before its Start. Unity runs FixedUpdate zero or more times per
            // frame to keep pace with fixedDeltaTime and calls Start first.
            foreach (MonoBehaviour behaviour in LiveBehaviours())
                SendMessage(behaviour, "FixedUpdate");
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (behaviour.started)
                    continue;
                behaviour.started = true;
                object result = SendMessage(behaviour, "Start");
                if (result is IEnumerator)
                    behaviour.StartCoroutine((IEnumerator)result);
            }
            foreach (MonoBehaviour behaviour in LiveBehaviours())
                SendMessage(behaviour, "Update");
            foreach (MonoBehaviour behaviour in LiveBehaviours())
                foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                    if (coroutine.ReadyToResume())
                        coroutine.Step();
            foreach (MonoBehaviour behaviour in LiveBehaviours())
                SendMessage(behaviour, "LateUpdate");
            DestroyPending();
        }

        public static void Frames(int count, float realDeltaTime)
        {
            for (int i = 0; i < count; i++)
                Frame(realDeltaTime);
        }

        /// <summary>
        /// Destroys every object and puts time, input, preferences and resources back to their
        /// start, as a new process would find them.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in _objects.ToArray())
                if (gameObject.transform.parent == null)
                    gameObject.DestroyNow();
            _objects.Clear();
            _pendingDestroy.Clear();
            frameCount = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Resources.Clear();
            Application.Reset();
        }

        internal static void Register(GameObject gameObject)
        {
            _objects.Add(gameObject);
        }

        internal static void Unregister(GameObject gameObject)
        {
            _objects.Remove(gameObject);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!_pendingDestroy.Contains(obj))
                _pendingDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (_pendingDestroy.Count > 0)
            {
                Object obj = _pendingDestroy[0];
                _pendingDestroy.RemoveAt(0);
                obj.DestroyNow();
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var live = new List<MonoBehaviour>();
            foreach (GameObject gameObject in _objects.ToArray())
                if (gameObject.activeInHierarchy)
                    foreach (Component component in gameObject.components.ToArray())
                    {
                        var behaviour = component as MonoBehaviour;
                        if (behaviour != null && behaviour.enabled && behaviour.awoken)
                            live.Add(behaviour);
                    }
            return live;
        }

        /// <summary>
        /// Calls the script's parameterless method of that name, whatever its access, as the engine
        /// calls its messages.
        /// </summary>
        internal static object SendMessage(Component target, string message)
        {
            if (target.destroyed || (message != "OnDestroy" && target.gameObject == null))
                return null;
            MethodInfo method = FindMessage(target.GetType(), message);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            MethodInfo method;
            if (_messages.TryGetValue(key, out method))
                return method;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                    break;
            }
            _messages[key] = method;
            return method;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; }
        public static float timeScale { get; set; }
        public static int frameCount { get; private set; }

        static Time()
        {
            Reset();
        }

        internal static void Advance(float realDeltaTime)
        {
            frameCount++;
            unscaledDeltaTime = realDeltaTime;
            unscaledTime += realDeltaTime;
            // realtimeSinceStartup moves only by the given realDeltaTime, while in Unity it
            // follows the wall clock.
            realtimeSinceStartup += realDeltaTime;
            // deltaTime is not capped here, whereas Unity limits it to Time.maximumDeltaTime.
            deltaTime = realDeltaTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine: resumed by the player loop after Update once what it yielded is done.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
        float _resumeAt;
        int _yieldFrame;
        Coroutine _waitingFor;

        internal string methodName;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routines.Push(routine);
        }

        internal bool ReadyToResume()
        {
            if (finished || PlayerLoop.frameCount <= _yieldFrame)
                return false;
            if (_waitingFor != null)
                return _waitingFor.finished;
            return Time.time >= _resumeAt;
        }

        internal void Step()
        {
            _waitingFor = null;
            while (_routines.Count > 0)
            {
                IEnumerator routine = _routines.Peek();
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (finished)
                    return;
                if (!moved)
                {
                    _routines.Pop();
                    continue;
                }
                object current = routine.Current;
                if (current is IEnumerator)
                {
                    _routines.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds)
                    _resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                else
                    _resumeAt = 0f;
                _waitingFor = current as Coroutine;
                _yieldFrame = PlayerLoop.frameCount;
                return;
            }
            Stop();
        }

        internal void Stop()
        {
            finished = true;
            _owner.coroutines.Remove(this);
        }
    }
}
