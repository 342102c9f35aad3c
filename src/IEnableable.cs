/// <summary>
/// Switches an implementer on or off through one boolean setter.
/// </summary>
internal interface IEnableable
{
    void SetEnabledState(bool enabled);
}
