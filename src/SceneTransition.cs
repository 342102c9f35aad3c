/*
 * Implements the framework destruction hook with an empty body, so it does nothing.
 */
using Svelto.Context;

sealed class SceneTransition : IWaitForFrameworkDestruction
{
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
    }
}
