using UnityEngine;

/// <summary>
/// The core cube of a team base: tints its beam in the friendly or the enemy colour.
/// </summary>
internal sealed class BaseBeamTeamSwitcher : MonoBehaviour
{
    [SerializeField]
    Color friendlyColour = Color.blue;
    [SerializeField]
    Color enemyColour = Color.red;

    public void SwitchBeam(bool isFriendly)
    {
        foreach (Renderer beamRenderer in GetComponentsInChildren<Renderer>())
            beamRenderer.material.color = isFriendly ? friendlyColour : enemyColour;
    }
}
