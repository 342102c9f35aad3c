/// <summary>
/// Turns functionals on or off with a single boolean flag.
/// </summary>
internal interface IFunctionalToggle
{
    void SetFunctionalsEnabled(bool enabled);
}
