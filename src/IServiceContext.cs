/// <summary>
/// The service a task runs for.
/// </summary>
internal interface IServiceContext
{
}
