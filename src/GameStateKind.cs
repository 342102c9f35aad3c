/// <summary>
/// The kinds of game state; the name of each is the state's name.
/// </summary>
internal enum GameStateKind
{
    InGame
}
