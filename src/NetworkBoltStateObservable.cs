/// <summary>
/// The network (Bolt) state as an observable. The interface declares no member, and
/// ExpiringObjectEngine, which takes it, calls none.
/// </summary>
public sealed class NetworkBoltStateObservable : INetworkBoltStateObservable
{
}
