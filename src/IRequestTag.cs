internal interface IRequestTag
{
}
