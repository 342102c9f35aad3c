/// <summary>
/// Mutable holder for a tick count, so it can be shared and updated by reference.
/// </summary>
sealed class TickStamp
{
    public ulong Ticks;
}
