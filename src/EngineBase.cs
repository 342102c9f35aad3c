/// <summary>
/// Exposes a single parameterless OnDependenciesInjected hook for implementers.
/// </summary>
internal interface EngineBase
{
    void OnDependenciesInjected();
}
