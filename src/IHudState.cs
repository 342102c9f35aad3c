internal interface IHudState
{
}
