sealed class PlayerStateTracker
{
}
