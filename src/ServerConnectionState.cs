/// <summary>
/// An enum that declares no named states or values.
/// </summary>
enum ServerConnectionState
{
}
