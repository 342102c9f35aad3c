/// <summary>
/// Holds the data for one player spawn: id, name, spawn point, team and session settings.
/// </summary>
internal sealed class PlayerSpawnData
{
    public int Id;
    public string Name;
    public EntityLookup SpawnPoint;
    public ITeamInfo Team;
    public SessionState Settings;

    public PlayerSpawnData(int id, string name, EntityLookup spawnPoint, ITeamInfo team, SessionState settings)
    {
        Id = id;
        Name = name;
        SpawnPoint = spawnPoint;
        Team = team;
        Settings = settings;
    }
}
