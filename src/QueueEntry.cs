/// <summary>
/// A platoon member and whether they are in the matchmaking queue.
/// </summary>
internal sealed class QueueEntry
{
    public enum QueueEntryState
    {
        NotInQueue,
        InQueue
    }

    public QueueEntry(string name, QueueEntryState state)
    {
        this.name = name;
        queueState = state;
    }

    public string name { get; private set; }
    public QueueEntryState queueState { get; private set; }
}
