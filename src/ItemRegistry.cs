using System;

/// <summary>
/// Tells listeners which item a machine has selected, and when the selected item changes. Both
/// give the machine id and the item.
/// </summary>
sealed class ItemRegistry
{
    Action<int, IItemDescriptor> _weaponSelected;
    Action<int, IItemDescriptor> _weaponChanged;

    public void AddWeaponSelectedListener(Action<int, IItemDescriptor> listener)
    {
        _weaponSelected += listener;
    }

    public void RemoveWeaponSelectedListener(Action<int, IItemDescriptor> listener)
    {
        _weaponSelected -= listener;
    }

    public void AddWeaponChangedListener(Action<int, IItemDescriptor> listener)
    {
        _weaponChanged += listener;
    }

    public void RemoveWeaponChangedListener(Action<int, IItemDescriptor> listener)
    {
        _weaponChanged -= listener;
    }

    public void NotifyWeaponSelected(int machineId, IItemDescriptor item)
    {
        if (_weaponSelected != null)
        {
            _weaponSelected(machineId, item);
        }
    }
}
