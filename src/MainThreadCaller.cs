using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs the actions pushed from any thread on the main thread, the one that runs the player loop,
/// at its next Update. The queue outlives the scene; the next Instance makes a new caller object.
/// </summary>
internal sealed class MainThreadCaller : MonoBehaviour
{
    static readonly Queue<Action> _actions = new Queue<Action>();
    static MainThreadCaller _instance;
    static Thread _mainThread;

    public static MainThreadCaller Instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameObject("MainThreadCaller").AddComponent<MainThreadCaller>();
            return _instance;
        }
    }

    public static bool isCurrentThreadMain
    {
        get { return Thread.CurrentThread == _mainThread; }
    }

    public void PushAction(Action action)
    {
        lock (_actions)
            _actions.Enqueue(action);
    }

    void Update()
    {
        _mainThread = Thread.CurrentThread;
        while (true)
        {
            Action action;
            lock (_actions)
            {
                if (_actions.Count == 0)
                    return;
                action = _actions.Dequeue();
            }
            action();
        }
    }
}
