using UnityEngine;

/// <summary>
/// The manage-loadout window: its slot buttons, the cursor, the highlight on the selected slot and
/// the delete confirmation.
/// </summary>
public sealed class WeaponReorderView : MonoBehaviour
{
    public WeaponReorderButton[] buttons;
    public WeaponReorderCursor weaponCursor;
    public Transform highlight;
    public GameObject confirmDeleteDialog;
    public UILabel confirmDeleteLabel;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void HighlightButton(GameObject button)
    {
        highlight.position = button.transform.position;
    }

    public void ShowConfirmDeleteDialog(string description)
    {
        confirmDeleteLabel.text = description;
        confirmDeleteDialog.SetActive(true);
    }

    public void HideConfirmDeleteDialog()
    {
        confirmDeleteDialog.SetActive(false);
    }
}
