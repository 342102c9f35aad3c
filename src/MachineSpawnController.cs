sealed class MachineSpawnController
{
}
