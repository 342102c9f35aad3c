sealed class MachineRootRegistry
{
}
