/// <summary>
/// The factory of the bases' views, one instance in the container.
/// </summary>
internal sealed class ViewFactory
{
}
