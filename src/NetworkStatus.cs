using System.Collections.Generic;

/// <summary>
/// The state of the server connection and of the platoon: each member's queue state by name.
/// </summary>
internal sealed class NetworkStatus
{
    readonly bool _connected;
    readonly List<QueueEntry> _members = new List<QueueEntry>();

    public NetworkStatus(bool connected)
    {
        _connected = connected;
    }

    public bool IsConnected()
    {
        return _connected;
    }

    public bool IsInPlatoon()
    {
        return _members.Count > 0;
    }

    /// <summary>
    /// The platoon's members.
    /// </summary>
    public QueueEntry[] GetMembers()
    {
        return _members.ToArray();
    }

    /// <summary>
    /// The number of platoon members.
    /// </summary>
    public int GetMemberCount()
    {
        return _members.Count;
    }

    /// <summary>
    /// Sets the member's queue state, adding the member when not yet listed.
    /// </summary>
    public void SetMemberStatus(string memberName, QueueEntry.QueueEntryState state)
    {
        QueueEntry entry = new QueueEntry(memberName, state);
        int index = _members.FindIndex(member => member.name == memberName);
        if (index < 0)
            _members.Add(entry);
        else
            _members[index] = entry;
    }

    public object Clone()
    {
        NetworkStatus copy = new NetworkStatus(_connected);
        copy._members.AddRange(_members);
        return copy;
    }
}
