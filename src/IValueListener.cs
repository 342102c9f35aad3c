/*
 * Event subscriber that takes a typed callback through Listen.
 */
using System;

internal interface IValueListener<T0> : IEventSubscriber
{
    void Listen(Action<T0> callback);
}
