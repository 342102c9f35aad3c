/// <summary>
/// Holds a target's visible, locked, selectable, highlighted, attackable and friendly flags, and
/// its kind.
/// </summary>
internal struct TargetOptions
{
    public bool IsVisible;
    public bool IsLocked;
    public bool IsSelectable;
    public bool IsHighlighted;
    public bool IsAttackable;
    public bool IsFriendly;
    public TargetType Kind;
}
