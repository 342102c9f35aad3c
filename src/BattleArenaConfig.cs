sealed class BattleArenaConfig
{
}
