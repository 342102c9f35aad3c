/// <summary>
/// Declares a factory that creates T, which must be an IMultiArgListenerHost.
/// </summary>
internal interface IFactory<T> where T : IMultiArgListenerHost
{
    T Create();
}
