sealed class BattleTimer
{
}
