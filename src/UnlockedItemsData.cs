using System;

/// <summary>
/// The player's unlocked items. The program loads no unlocked-item list of its own (the item
/// amounts come with the inventory, which CubeService reloads), so a refresh is done at once.
/// </summary>
internal sealed class UnlockedItemsData : IUnlockedItemsData
{
    public void Refresh(Action onRefreshed)
    {
        onRefreshed();
    }
}
