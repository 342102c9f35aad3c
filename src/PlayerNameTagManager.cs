sealed class PlayerNameTagManager
{
}
