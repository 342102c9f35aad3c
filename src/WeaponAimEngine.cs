using Svelto.ES;

/// <summary>
/// The match's weapon aim engine, added to the node engines root.
/// </summary>
sealed class WeaponAimEngine : IEngine
{
}
