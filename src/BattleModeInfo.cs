sealed class BattleModeInfo : IBattleModeInfo
{
}
