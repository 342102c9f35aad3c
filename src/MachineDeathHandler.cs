sealed class MachineDeathHandler
{
}
