using UnityEngine;

/// <summary>
/// The cube gun's counter of cubes left.
/// </summary>
public sealed class CubeGunView : MonoBehaviour
{
    public UILabel cubesLeftLabel;

    public void SetNumCubesLeft(uint cubesLeft)
    {
        cubesLeftLabel.text = cubesLeft.ToString();
    }
}
