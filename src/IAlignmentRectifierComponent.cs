/// <summary>
/// Whether a weapon is paused while its machine's alignment is being rectified.
/// </summary>
public interface IAlignmentRectifierComponent
{
    bool isPaused { get; }
}
