using UnityEngine;

/// <summary>
/// One loadout slot: the weapon it holds, shown by sprite and name, and what a click on it does
/// (its state, set by the slot's own controls; a swap goes to the slot at newIndex).
/// </summary>
public sealed class WeaponReorderButton : MonoBehaviour
{
    public enum State
    {
        Select,
        MoveToSlot,
        Swap,
        Delete
    }

    public State buttonState;
    public int index;
    public int newIndex;
    public IItemDescriptor itemDescriptor;

    public UISprite weaponSprite;
    public UILabel slotLabel;
    public GameObject selectedFrame;

    public void ShowWeaponSlot(IItemDescriptor descriptor, string spriteName, string slotName)
    {
        itemDescriptor = descriptor;
        weaponSprite.spriteName = spriteName;
        slotLabel.text = slotName;
    }

    public void ShowEmptyWeaponSlot()
    {
        itemDescriptor = null;
        weaponSprite.spriteName = string.Empty;
        slotLabel.text = string.Empty;
    }

    public void ShowSelectedSlot(bool selected)
    {
        selectedFrame.SetActive(selected);
    }

    public void CancelDelete()
    {
        buttonState = State.Select;
    }
}
