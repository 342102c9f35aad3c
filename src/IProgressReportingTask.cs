using Svelto.Tasks;

/// <summary>
/// A request that can run as a task.
/// </summary>
internal interface IProgressReportingTask : ITask
{
}
