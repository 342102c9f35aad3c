using Svelto.ES;

/// <summary>
/// Registers a ProjectileSpawnNode built from this GameObject's components.
/// </summary>
public sealed class ProjectileSpawnNodeHolder : UnityNodeHolder<ProjectileSpawnNode>
{
}
