using Svelto.ES;

/// <summary>
/// The match's projectile spawn engine, added to the node engines root.
/// </summary>
sealed class ProjectileSpawnEngine : IEngine
{
}
