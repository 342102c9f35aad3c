// Stand-in for Svelto's observers (Svelto.Observer) and signal chain (Svelto.SignalChain).
using System;
using UnityEngine;

namespace Svelto.Observer
{
    public class Observable<T>
    {
        internal event Action<T> Notify;

        public void Dispatch(ref T data)
        {
            if (Notify != null)
                Notify(data);
        }
    }

    /// <summary>
    /// Calls its actions with each value its observable dispatches.
    /// </summary>
    public class IntraNamespacesObserver<T>
    {
        Action<T> _actions;

        public IntraNamespacesObserver(Observable<T> observable)
        {
            observable.Notify += OnObservableDispatched;
        }

        public void AddAction(Action<T> action)
        {
            _actions += action;
        }

        public void RemoveAction(Action<T> action)
        {
            _actions -= action;
        }

        void OnObservableDispatched(T data)
        {
            if (_actions != null)
                _actions(data);
        }
    }
}

namespace Svelto.SignalChain
{
    public interface IChainListener
    {
        void Listen(object message);
    }

    /// <summary>
    /// Sends a notification up the parents of its node to the nearest object holding a T (the node's
    /// own object included) and hands it to the IChainListeners there.
    /// </summary>
    public sealed class BubbleSignal<T>
    {
        readonly Transform _node;

        public BubbleSignal(Transform node)
        {
            _node = node;
        }

        public void TargetedDispatch<TNotification>(TNotification notification)
        {
            for (Transform target = _node; target != null; target = target.parent)
            {
                if (target.GetComponent<T>() == null)
                    continue;
                foreach (IChainListener listener in target.GetComponents<IChainListener>())
                    listener.Listen(notification);
                return;
            }
        }
    }
}
