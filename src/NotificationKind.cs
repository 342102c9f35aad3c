/// <summary>
/// Four notification kinds, numbered 0 to 3 in declaration order.
/// </summary>
internal enum NotificationKind
{
    Warning,
    Mute,
    Suspension,
    Note,
}
