internal sealed class MMode
{
}
