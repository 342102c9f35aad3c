/// <summary>
/// Input plugin for the camera.
/// </summary>
sealed class CameraInputPlugin : IInputPlugin
{
}
