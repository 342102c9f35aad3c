/// <summary>
/// Hands out ids, counting up from 1.
/// </summary>
sealed class UniqueIdProvider
{
    int _lastId;

    public int NextId()
    {
        return ++_lastId;
    }
}
