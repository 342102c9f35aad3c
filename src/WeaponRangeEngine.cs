using Svelto.ES;

/// <summary>
/// The match's weapon range engine, added to the node engines root.
/// </summary>
sealed class WeaponRangeEngine : IEngine
{
}
