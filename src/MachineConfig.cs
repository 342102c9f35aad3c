/// <summary>
/// A machine's configuration.
/// </summary>
sealed class MachineConfig
{
    public MachineInfo machineInfo;
}
