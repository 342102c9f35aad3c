/// <summary>
/// Input plugin for machine movement.
/// </summary>
sealed class MovementInputPlugin : IInputPlugin
{
}
