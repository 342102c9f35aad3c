/// <summary>
/// Lets callers poll a result for readiness, read it as an object, or cancel it.
/// </summary>
internal interface IPendingResult
{
    bool IsReady();
    object GetResult();
    void Cancel();
}
