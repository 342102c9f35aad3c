/// <summary>
/// One anti-cheat detection entry: the message shown to the player.
/// </summary>
internal sealed class ItemDefinition
{
    public string commMsg;
}
