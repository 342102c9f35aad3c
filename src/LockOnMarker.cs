using UnityEngine;

/// <summary>
/// The lock-on marker of the HUD: the world point it sits on and the lock stage it shows; at stage
/// 0 it is hidden.
/// </summary>
sealed class LockOnMarker
{
    public Vector3 targetPosition { get; private set; }
    public int lockStage { get; private set; }

    /// <summary>
    /// Moves the marker onto the locked target.
    /// </summary>
    public void MoveTo(Vector3 position)
    {
        targetPosition = position;
    }

    /// <summary>
    /// Shows the lock stage, 1 to 3; 0 hides the marker.
    /// </summary>
    public void ShowLockStage(int stage)
    {
        lockStage = stage;
    }
}
