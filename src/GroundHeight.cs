sealed class GroundHeight
{
}
