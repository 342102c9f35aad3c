using System;
using UnityEngine;

/// <summary>
/// Listeners get the category and an int; remove with the same delegate instance that was added.
/// </summary>
internal interface ModuleItem
{
    void AddUsedListener(Action<ItemCategory, int> listener);
    void RemoveUsedListener(Action<ItemCategory, int> listener);
    ItemCategory GetCategory();
    void SetWeight(float weight);
    float GetWeight();
    bool IsEquipped();
    void SetEquipped(bool equipped);
    /// <summary>
    /// The slot index can be written but not read through this interface.
    /// </summary>
    void SetSlotIndex(int slotIndex);
    void SetLocked(bool locked);
    bool IsLocked();
    /// <summary>
    /// A module can be used unless it is locked.
    /// </summary>
    bool IsUsable();
    /// <summary>
    /// Shows or hides the module's ready effect.
    /// </summary>
    void ShowReadyEffect(bool ready);
    IItemDescriptor GetDescriptor();
    Material GetNormalMaterial();
    Material GetHighlightMaterial();
    GameObject GetIconObject();
    GameObject GetLabelObject();
    GameObject GetBackgroundObject();
    GameObject GetBadgeObject();
}
