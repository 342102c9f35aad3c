using Svelto.ES;

/// <summary>
/// The match's cube connectivity engine, added to the node engines root.
/// </summary>
sealed class CubeConnectivityEngine : IEngine
{
}
