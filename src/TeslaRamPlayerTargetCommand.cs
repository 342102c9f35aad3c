/// <summary>
/// Deals a tesla ram discharge to a player's machine.
/// </summary>
sealed class TeslaRamPlayerTargetCommand : TeslaRamTargetCommand
{
    public TeslaRamPlayerTargetCommand() : base(TargetType.Player)
    {
    }
}
