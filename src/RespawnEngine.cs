using Svelto.ES;

/// <summary>
/// The match's respawn engine, added to the node engines root.
/// </summary>
sealed class RespawnEngine : IEngine
{
}
