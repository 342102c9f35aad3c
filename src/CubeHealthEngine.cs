using Svelto.ES;

/// <summary>
/// The match's cube health engine, added to the node engines root.
/// </summary>
sealed class CubeHealthEngine : IEngine
{
}
