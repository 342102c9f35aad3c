internal sealed class Handle
{
}
