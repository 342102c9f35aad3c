internal interface ISpawnPointProvider
{
}
