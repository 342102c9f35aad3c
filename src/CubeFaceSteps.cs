using UnityEngine;

/// <summary>
/// Grid steps across cube faces.
/// </summary>
static class CubeFaceSteps
{
    static readonly Vector3[] FaceDirections =
    {
        Vector3.up, Vector3.down, Vector3.forward, Vector3.back, Vector3.right, Vector3.left
    };

    /// <summary>
    /// The one-cell step out of the face. A negative step wraps in the byte, so adding it moves
    /// back a cell.
    /// </summary>
    public static Byte3 GetStep(CubeFace face)
    {
        return new Byte3(FaceDirections[(int)face]);
    }
}
