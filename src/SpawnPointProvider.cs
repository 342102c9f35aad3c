/// <summary>
/// An empty sealed class declaring ISpawnPointProvider but adding no members of its own.
/// </summary>
sealed class SpawnPointProvider : ISpawnPointProvider
{
}
