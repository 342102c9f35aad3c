using Svelto.ES;

/// <summary>
/// The match's emp engine, added to the node engines root.
/// </summary>
sealed class EmpEngine : IEngine
{
}
