using UnityEngine;

/// <summary>
/// The core cube of a fusion tower: tints the tower's renderers in its owner's colour.
/// </summary>
internal sealed class CubeFusionTower : MonoBehaviour
{
    [SerializeField]
    Color allyColour = Color.blue;
    [SerializeField]
    Color enemyColour = Color.red;

    public void SwitchColours(bool isLocalTeam)
    {
        foreach (Renderer cubeRenderer in transform.parent.GetComponentsInChildren<Renderer>())
            cubeRenderer.material.color = isLocalTeam ? allyColour : enemyColour;
    }
}
