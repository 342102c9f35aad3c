internal interface ILeagueChangeNotifier
{
}
