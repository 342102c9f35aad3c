/*
 * Maps a target type and then an id to a handler. Registering an existing pair replaces its
 * handler. GetHandler throws KeyNotFoundException if either key is missing.
 */
using System.Collections.Generic;

internal sealed class HandlerRegistry
{
    private Dictionary<TargetType, Dictionary<int, Handlers.Handler>> handlers = new Dictionary<TargetType, Dictionary<int, Handlers.Handler>>();

    public void RegisterHandler(TargetType targetType, int id, Handlers.Handler handler)
    {
        if (!handlers.ContainsKey(targetType))
        {
            handlers[targetType] = new Dictionary<int, Handlers.Handler>();
        }
        handlers[targetType][id] = handler;
    }

    public Handlers.Handler GetHandler(TargetType targetType, int id)
    {
        return handlers[targetType][id];
    }
}
