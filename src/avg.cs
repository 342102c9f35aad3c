/// <summary>
/// A machine's configuration.
/// </summary>
sealed class avg
{
    public MachineInfo tfm;
}
