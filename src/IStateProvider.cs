/// <summary>
/// Reports a MenuTransitionResult plus busy and active flags.
/// </summary>
internal interface IStateProvider
{
    MenuTransitionResult GetState();
    bool IsBusy();
    bool IsActive();
}
