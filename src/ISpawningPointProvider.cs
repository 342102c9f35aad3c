/// <summary>
/// Declares storing a team's spawning points and fetching one by index.
/// </summary>
internal interface ISpawningPointProvider
{
    void SetSpawningPoints(int team, SpawningPoint[] spawningPoints);
    SpawningPoint GetSpawningPoint(int index);
}
