internal sealed class PlayerBuffsData
{
}
