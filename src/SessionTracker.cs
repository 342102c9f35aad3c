using System.Collections.Generic;

/// <summary>
/// The game sessions now running: a session is added when it starts and removed when it ends.
/// </summary>
sealed class SessionTracker
{
    readonly List<object> _sessions = new List<object>();

    public void Add(object session)
    {
        _sessions.Add(session);
    }

    public void Remove(object session)
    {
        _sessions.Remove(session);
    }

    public List<object> GetSessions()
    {
        return _sessions;
    }
}
