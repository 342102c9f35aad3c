/// <summary>
/// Default is 0, so default(CursorMode) is Default.
/// </summary>
public enum CursorMode
{
    Default,
    Lock
}
