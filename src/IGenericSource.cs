/// <summary>
/// Narrows IResultProvider so that Provide, hidden with new, returns a typed IValueSource.
/// </summary>
internal interface IGenericSource<T0> : IResultProvider
{
    new IValueSource<T0> Provide();
}
