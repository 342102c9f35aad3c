sealed class BattleStartConfig
{
}
