/// <summary>
/// Declares a provider that returns an IPendingResult.
/// </summary>
internal interface IResultProvider
{
    IPendingResult Provide();
}
