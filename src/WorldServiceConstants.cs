/// <summary>
/// The names the world's PlayerIO room uses: its room type and its message types.
/// </summary>
internal static class WorldServiceConstants
{
    public const string ROOM_TYPE = "World";
    public const string PLAYER_KILLED_METHOD = "PlayerKilled";
}
