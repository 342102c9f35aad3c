sealed class MachineStats : IMachineStats
{
}
