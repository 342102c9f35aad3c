/// <summary>
/// Notifies league changes; one instance in the container.
/// </summary>
sealed class LeagueChangeNotifier : ILeagueChangeNotifier
{
}
