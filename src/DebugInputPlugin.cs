/// <summary>
/// Input plugin for debug keys.
/// </summary>
sealed class DebugInputPlugin : IInputPlugin
{
}
