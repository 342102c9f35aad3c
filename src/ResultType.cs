/// <summary>
/// An internal enum that declares no named values at all.
/// </summary>
internal enum ResultType
{
}
