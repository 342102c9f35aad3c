/// <summary>
/// The network (Bolt) state as an observable.
/// </summary>
public interface INetworkBoltStateObservable
{
}
