internal interface IBattleModeInfo
{
}
