// Stand-in for Svelto's tasks (Svelto.Tasks, Svelto.Tasks.Enumerators): routines run as coroutines
// of hidden MonoBehaviours on the player loop; no thread is started.
using System;
using System.Collections;
using UnityEngine;

namespace Svelto.Tasks
{
    public interface IAbstractTask
    {
        bool isDone { get; }
    }

    public interface ITask : IAbstractTask
    {
        void Execute();
    }

    public interface ITaskRoutine
    {
        ITaskRoutine SetEnumeratorProvider(Func<IEnumerator> enumeratorProvider);
        void Start();
        void Stop();
    }

    sealed class CoroutineRunner : MonoBehaviour
    {
        internal static CoroutineRunner Create(string name)
        {
            return new GameObject(name).AddComponent<CoroutineRunner>();
        }
    }

    public sealed class TaskRunner
    {
        static TaskRunner _instance;

        CoroutineRunner _stoppable;
        CoroutineRunner _unstoppable;

        public static TaskRunner Instance
        {
            get { return _instance ?? (_instance = new TaskRunner()); }
        }

        /// <summary>
        /// A stoppable task ends with StopAllTasks; the others run to their end.
        /// </summary>
        public void Run(IEnumerator task, bool stoppable)
        {
            Runner(stoppable).StartCoroutine(task);
        }

        /// <summary>
        /// A routine that can be started again; starting it while it runs starts it over.
        /// </summary>
        public ITaskRoutine AllocateNewTask()
        {
            return new TaskRoutine(this);
        }

        public void StopAllTasks()
        {
            if (_stoppable != null)
                _stoppable.StopAllCoroutines();
        }

        /// <summary>
        /// The hidden runners go with the scene; the next task makes new ones.
        /// </summary>
        internal MonoBehaviour Runner(bool stoppable)
        {
            if (stoppable)
                return _stoppable != null ? _stoppable : (_stoppable = CoroutineRunner.Create("Svelto.Tasks.TaskRunner"));
            return _unstoppable != null ? _unstoppable : (_unstoppable = CoroutineRunner.Create("Svelto.Tasks.TaskRunner"));
        }

        sealed class TaskRoutine : ITaskRoutine
        {
            readonly TaskRunner _runner;
            Func<IEnumerator> _enumeratorProvider;
            MonoBehaviour _owner;
            Coroutine _running;

            public TaskRoutine(TaskRunner runner)
            {
                _runner = runner;
            }

            public ITaskRoutine SetEnumeratorProvider(Func<IEnumerator> enumeratorProvider)
            {
                _enumeratorProvider = enumeratorProvider;
                return this;
            }

            public void Start()
            {
                Stop();
                _owner = _runner.Runner(true);
                _running = _owner.StartCoroutine(_enumeratorProvider());
            }

            public void Stop()
            {
                if (_running != null)
                    _owner.StopCoroutine(_running);
                _running = null;
            }
        }
    }

    /// <summary>
    /// Runs its routines on the player loop, each runner on its own hidden object.
    /// </summary>
    public sealed class MultiThreadRunner
    {
        readonly CoroutineRunner _runner = CoroutineRunner.Create("Svelto.Tasks.MultiThreadRunner");

        public void StartCoroutine(IEnumerator task)
        {
            _runner.StartCoroutine(task);
        }

        public void StopAllCoroutines()
        {
            _runner.StopAllCoroutines();
        }
    }
}

namespace Svelto.Tasks.Enumerators
{
    /// <summary>
    /// Keeps the routine waiting until the seconds of game time have passed since its first step.
    /// </summary>
    public sealed class WaitForSecondsEnumerator : IEnumerator
    {
        readonly float _seconds;
        float _end = -1f;

        public WaitForSecondsEnumerator(float seconds)
        {
            _seconds = seconds;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            if (_end < 0f)
                _end = Time.time + _seconds;
            if (Time.time < _end)
                return true;
            _end = -1f;
            return false;
        }

        public void Reset()
        {
            _end = -1f;
        }
    }
}
