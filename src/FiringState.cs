using Svelto.Observer;

/// <summary>
/// The local player's firing state, shared by the engines that read it: it dispatches the weapon
/// that is firing.
/// </summary>
class FiringState : Observable<FiringInfo>
{
}
