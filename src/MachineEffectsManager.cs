sealed class MachineEffectsManager
{
}
