using System.Collections.Generic;

/// <summary>
/// Per-id subscriptions to a base's set-up, damage-change and lost events, which BaseSetUp,
/// BaseChanged and BaseLost raise. Unsubscribe drops every subscription of the id.
/// </summary>
sealed class EventSubscriptionRegistry
{
    public delegate void ActionHandler();
    public delegate void FloatHandler(float value);
    public delegate void EventHandler();

    readonly Dictionary<int, ActionHandler> _setUp = new Dictionary<int, ActionHandler>();
    readonly Dictionary<int, FloatHandler> _changed = new Dictionary<int, FloatHandler>();
    readonly Dictionary<int, EventHandler> _lost = new Dictionary<int, EventHandler>();

    public void SubscribeBaseSetUp(int id, ActionHandler handler)
    {
        ActionHandler handlers;
        _setUp.TryGetValue(id, out handlers);
        _setUp[id] = handlers + handler;
    }

    public void UnsubscribeBaseSetUp(int id, ActionHandler handler)
    {
        ActionHandler handlers;
        if (_setUp.TryGetValue(id, out handlers))
        {
            _setUp[id] = handlers - handler;
        }
    }

    public void SubscribeBaseChanged(int id, FloatHandler handler)
    {
        FloatHandler handlers;
        _changed.TryGetValue(id, out handlers);
        _changed[id] = handlers + handler;
    }

    public void UnsubscribeBaseChanged(int id, FloatHandler handler)
    {
        FloatHandler handlers;
        if (_changed.TryGetValue(id, out handlers))
        {
            _changed[id] = handlers - handler;
        }
    }

    public void SubscribeBaseLost(int id, EventHandler handler)
    {
        EventHandler handlers;
        _lost.TryGetValue(id, out handlers);
        _lost[id] = handlers + handler;
    }

    public void UnsubscribeBaseLost(int id, EventHandler handler)
    {
        EventHandler handlers;
        if (_lost.TryGetValue(id, out handlers))
        {
            _lost[id] = handlers - handler;
        }
    }

    public void Unsubscribe(int id)
    {
        _setUp.Remove(id);
        _changed.Remove(id);
        _lost.Remove(id);
    }

    public void BaseSetUp(int id)
    {
        ActionHandler handlers;
        if (_setUp.TryGetValue(id, out handlers) && handlers != null)
        {
            handlers();
        }
    }

    public void BaseChanged(int id, float change)
    {
        FloatHandler handlers;
        if (_changed.TryGetValue(id, out handlers) && handlers != null)
        {
            handlers(change);
        }
    }

    public void BaseLost(int id)
    {
        EventHandler handlers;
        if (_lost.TryGetValue(id, out handlers) && handlers != null)
        {
            handlers();
        }
    }
}
