sealed class MachineRootResolver
{
}
