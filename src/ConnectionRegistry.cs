using System.Collections.Generic;

/// <summary>
/// The running service tasks by connection id.
/// </summary>
internal static class ConnectionRegistry
{
    static readonly Dictionary<string, ServiceTask> _tasks = new Dictionary<string, ServiceTask>();

    public static void Add(string connectionId, ServiceTask task)
    {
        _tasks[connectionId] = task;
    }

    public static void Remove(string connectionId)
    {
        _tasks.Remove(connectionId);
    }

    public static bool Contains(string connectionId)
    {
        return _tasks.ContainsKey(connectionId);
    }
}
