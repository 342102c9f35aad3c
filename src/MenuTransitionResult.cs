/// <summary>
/// What a screen answers when asked to show: None is 0, the default; Failed means it did not open.
/// </summary>
internal enum MenuTransitionResult
{
    None,
    Succeeded,
    Failed,
    KeepStackGoingImmediateShow
}
