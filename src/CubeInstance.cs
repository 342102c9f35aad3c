using UnityEngine;

/// <summary>
/// Marks the object of a built cube.
/// </summary>
internal sealed class CubeInstance : MonoBehaviour
{
}
