sealed class PlayerColourProvider
{
}
