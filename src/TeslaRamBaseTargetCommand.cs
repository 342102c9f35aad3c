/// <summary>
/// Deals a tesla ram discharge to a team base.
/// </summary>
sealed class TeslaRamBaseTargetCommand : TeslaRamTargetCommand
{
    public TeslaRamBaseTargetCommand() : base(TargetType.TeamBase)
    {
    }
}
