sealed class MachineMapProvider : IMachineMapProvider
{
}
