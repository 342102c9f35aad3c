using UnityEngine;

/// <summary>
/// Marks the cube at the centre of a fusion tower, where its base is placed.
/// </summary>
internal sealed class CubeCentrePosition : MonoBehaviour
{
}
