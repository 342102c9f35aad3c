/// <summary>
/// Lists the chat channels: global, team, platoon and three numbered friend channels.
/// </summary>
public enum ChatType
{
    Global,
    Team,
    Platoon,
    Friend1,
    Friend2,
    Friend3
}
