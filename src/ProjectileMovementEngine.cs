using Svelto.ES;

/// <summary>
/// The match's projectile movement engine, added to the node engines root.
/// </summary>
sealed class ProjectileMovementEngine : IEngine
{
}
