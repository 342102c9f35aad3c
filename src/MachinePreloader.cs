sealed class MachinePreloader
{
}
