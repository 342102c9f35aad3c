/// <summary>
/// Deals a tesla ram discharge to a fusion tower.
/// </summary>
sealed class TeslaRamFusionTowerTargetCommand : TeslaRamTargetCommand
{
    public TeslaRamFusionTowerTargetCommand() : base(TargetType.FusionTower)
    {
    }
}
