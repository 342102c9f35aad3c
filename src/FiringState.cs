/// <summary>
/// The local player's firing state, shared by the engines that read it.
/// </summary>
public class FiringState
{
}
