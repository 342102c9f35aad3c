/// <summary>
/// Declares a single parameterless Reset call, which other interfaces such as IValueSource inherit.
/// </summary>
internal interface IResettable
{
    void Reset();
}
