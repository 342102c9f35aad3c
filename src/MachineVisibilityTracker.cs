sealed class MachineVisibilityTracker
{
}
