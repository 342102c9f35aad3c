/*
 * Attaches typed callback listeners and returns them, so they can later be detached one at a time
 * or all at once.
 */
using System;

internal interface EventListener
{
    TListener AttachListener<TListener, T>(Action<T> callback) where TListener : IValueListener<T>;
    void DetachListener(IEventSubscriber listener);
    void DetachAllListeners();
}
