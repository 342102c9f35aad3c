using System;

/// <summary>
/// Tells its listeners each item category the local player activates, as the module keys do.
/// </summary>
sealed class ItemCategoryEventBus
{
    Action<ItemCategory> _activated;

    public void AddCategoryActivatedListener(Action<ItemCategory> listener)
    {
        _activated += listener;
    }

    public void RemoveCategoryActivatedListener(Action<ItemCategory> listener)
    {
        _activated -= listener;
    }

    public void RaiseCategoryActivated(ItemCategory category)
    {
        if (_activated != null)
        {
            _activated(category);
        }
    }
}
