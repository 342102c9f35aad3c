internal interface IMapMode
{
}
