using System;

/// <summary>
/// The matchmaking queue starting and stopping, with listeners added and removed for each.
/// </summary>
internal sealed class FrameworkEventBus
{
    Action _queueStarted;
    Action _queueStopped;

    public void AddQueueStartedListener(Action listener)
    {
        _queueStarted += listener;
    }

    public void RemoveQueueStartedListener(Action listener)
    {
        _queueStarted -= listener;
    }

    public void AddQueueStoppedListener(Action listener)
    {
        _queueStopped += listener;
    }

    public void RemoveQueueStoppedListener(Action listener)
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
