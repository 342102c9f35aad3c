using System;

/// <summary>
/// The player's unlocked items; Refresh reloads them and calls back when done.
/// </summary>
internal interface IUnlockedItemsData
{
    void Refresh(Action onRefreshed);
}
