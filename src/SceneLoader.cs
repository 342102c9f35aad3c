/*
 * Implements the framework initialization and destruction hooks with empty bodies, so neither hook
 * does anything.
 */
using Svelto.Context;

sealed class SceneLoader : IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
    }
}
