/// <summary>
/// Names the three top-level modes: building, multiplayer and singleplayer.
/// </summary>
public enum GameMode
{
    Building,
    Multiplayer,
    Singleplayer
}
