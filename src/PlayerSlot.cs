sealed class PlayerSlot
{
}
