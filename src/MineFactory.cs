sealed class MineFactory
{
}
