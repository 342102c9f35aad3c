sealed class MachineWeaponsRegistry
{
}
