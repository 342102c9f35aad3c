/// <summary>
/// Declares a single setter that turns something on or off.
/// </summary>
internal interface IEnableSetter
{
    void SetEnabled(bool enabled);
}
