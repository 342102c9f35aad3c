using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tells what kind of world is running (a network game; a static lobby with a start countdown) and
/// runs the routines queued on OnWorldIsSwitching when the world switches.
/// </summary>
internal sealed class VisibilityUtility : IDispatchWorldSwitching
{
    static bool _isNetworkGame;
    static bool _isStatic;

    public VisibilityUtility()
    {
        OnWorldIsSwitching = new List<IEnumerator>();
    }

    public List<IEnumerator> OnWorldIsSwitching { get; private set; }

    public static bool IsNetworkGame()
    {
        return _isNetworkGame;
    }

    public static bool IsStatic()
    {
        return _isStatic;
    }

    /// <summary>
    /// Runs the queued routines one after another and empties the queue, then takes the new
    /// world's kind.
    /// </summary>
    public IEnumerator SwitchWorld(bool isNetworkGame, bool isStatic)
    {
        IEnumerator[] routines = OnWorldIsSwitching.ToArray();
        OnWorldIsSwitching.Clear();
        foreach (IEnumerator routine in routines)
            while (routine.MoveNext())
                yield return routine.Current;
        _isNetworkGame = isNetworkGame;
        _isStatic = isStatic;
    }
}
