/// <summary>
/// Who spawned: the player's id, team and name, character and machine.
/// </summary>
sealed class PlayerSpawnInfo
{
    public int playerId;
    public int teamId;
    public string PlayerName;
    public CharacterComponents character;
    public MachineEntityComponents mainEntityComponents;
}
