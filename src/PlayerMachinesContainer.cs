sealed class PlayerMachinesContainer
{
}
