/// <summary>
/// Typed pending result that can be reset. Its new GetResult hides the object-returning GetResult
/// of IPendingResult.
/// </summary>
internal interface IValueSource<T0> : IPendingResult, IResettable
{
    [System.Runtime.CompilerServices.SpecialName]
    new T0 GetResult();
}
