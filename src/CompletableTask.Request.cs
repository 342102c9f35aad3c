/// <summary>
/// CompletableTask is a PlayerIO request: the server's reply completes it.
/// </summary>
internal abstract partial class CompletableTask : NetworkRequest
{
}
