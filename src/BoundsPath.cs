internal sealed class BoundsPath
{
}
