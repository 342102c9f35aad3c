using UnityEngine;

/// <summary>
/// Carries the picked weapon's sprite while it is being placed into a slot.
/// </summary>
public sealed class WeaponReorderCursor : MonoBehaviour
{
    public UISprite weaponSprite;

    public void ShowSpriteAndActivate(string spriteName)
    {
        weaponSprite.spriteName = spriteName;
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
