using System;

/// <summary>
/// The matchmaking queue starting and stopping: aahr and aahs add and remove a started listener,
/// aaht and aahu a stopped one.
/// </summary>
internal sealed class FrameworkEventBus
{
    Action _queueStarted;
    Action _queueStopped;

    public void aahr(Action listener)
    {
        _queueStarted += listener;
    }

    public void aahs(Action listener)
    {
        _queueStarted -= listener;
    }

    public void aaht(Action listener)
    {
        _queueStopped += listener;
    }

    public void aahu(Action listener)
    {
        _queueStopped -= listener;
    }

    public void NotifyQueueStarted()
    {
        if (_queueStarted != null)
            _queueStarted();
    }

    public void NotifyQueueStopped()
    {
        if (_queueStopped != null)
            _queueStopped();
    }
}
