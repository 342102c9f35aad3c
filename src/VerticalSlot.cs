/// <summary>
/// Names the top, middle and bottom slots. count follows them and equals three.
/// </summary>
internal enum VerticalSlot
{
    top,
    mid,
    bot,
    count
}
