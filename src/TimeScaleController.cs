using UnityEngine;

/// <summary>
/// In offline games, blocking interaction freezes time; networked games are never paused.
/// </summary>
sealed class TimeScaleController : InteractionBlocker
{
    public void SetBlocked(bool blocked)
    {
        if (!VisibilityUtility.IsNetworkGame())
        {
            if (blocked)
            {
                // A tiny nonzero scale stops gameplay almost entirely while avoiding a zero time
                // scale.
                Time.timeScale = 1e-05f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        }
    }
}
