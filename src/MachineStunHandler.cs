sealed class MachineStunHandler
{
}
