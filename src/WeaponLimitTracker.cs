/*
 * Tracks activatable items on a machine grid to enforce a weapon limit. On initialization it seeds
 * a zero count for every item category and size pair, subscribes to cube add and remove events,
 * and then counts the items already on the grid. Adds and removes change the count for the item's
 * category and size key and the set of active items, then recount activeCategoryCount. That count
 * is the number of keys above zero, so two sizes of one category count twice, while
 * GetActiveCategories returns distinct categories.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;

internal sealed class WeaponLimitTracker : IWaitForFrameworkInitialization
{
    private int activeCategoryCount;
    private CollisionGrid machineGrid;
    private ICubeCatalog cubeCatalog;
    private Dictionary<int, uint> itemCounts = new Dictionary<int, uint>();
    private HashSet<EquipmentItem> activeItems = new HashSet<EquipmentItem>();

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        Array sizes = Enum.GetValues(typeof(ItemSize));
        Array categories = Enum.GetValues(typeof(ItemCategory));
        foreach (ItemCategory category in categories)
        {
            foreach (ItemSize size in sizes)
            {
                // Seeding every pair ensures that the increments, decrements and lookups below
                // find an existing entry.
                itemCounts[ItemDescriptorKey.GenerateKey(category, size)] = 0u;
            }
        }
        // The listeners are added before the existing items are counted.
        MachineGrid.AddCubeChangedListener(OnItemAdded);
        MachineGrid.AddCubeRemovedListener((Byte3 position, GridCell cell) =>
        {
            IItemDescriptor descriptor = cell.GetItem().GetCubeInfo().itemDescriptor;
            if (descriptor != null && descriptor.isActivable)
            {
                itemCounts[ItemDescriptorKey.GenerateKey(descriptor)]--;
                activeItems.Remove(cell.GetItem());
                UpdateActiveCategoryCount();
            }
        });
        CountExistingItems();
    }

    [Inject]
    public CollisionGrid MachineGrid
    {
        private get { return machineGrid; }
        set { machineGrid = value; }
    }

    [Inject]
    public ICubeCatalog CubeCatalog
    {
        private get { return cubeCatalog; }
        set { cubeCatalog = value; }
    }

    public FasterList<ItemCategory> GetActiveCategories()
    {
        FasterList<ItemCategory> categories = new FasterList<ItemCategory>();
        foreach (EquipmentItem item in activeItems)
        {
            ItemCategory category = item.GetCubeInfo().itemDescriptor.itemCategory;
            // Categories are deduplicated with a linear Contains check, and a new list is built on
            // each call.
            if (!categories.Contains(category))
            {
                categories.Add(category);
            }
        }
        return categories;
    }

    public uint GetCount(IItemDescriptor descriptor)
    {
        return itemCounts[ItemDescriptorKey.GenerateKey(descriptor)];
    }

    public bool IsLimitReached(IItemDescriptor descriptor)
    {
        // Returns true only when the limit is already met and this descriptor's key has no item
        // yet. For example, with activeCategoryCount at the limit and none of this key placed it
        // returns true; once one is placed it returns false, because more of the same key adds no
        // new key.
        if (activeCategoryCount >= WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE && itemCounts[ItemDescriptorKey.GenerateKey(descriptor)] == 0u)
        {
            return true;
        }
        return false;
    }

    public bool IsOverLimit()
    {
        // This is strictly greater than, so a count equal to the limit is not over it.
        return activeCategoryCount > WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE;
    }

    private void OnItemAdded(Byte3 position, GridCell cell)
    {
        AddItem(cell.GetItem());
    }

    private void AddItem(EquipmentItem item)
    {
        IItemDescriptor descriptor = item.GetCubeInfo().itemDescriptor;
        if (descriptor != null && descriptor.isActivable)
        {
            itemCounts[ItemDescriptorKey.GenerateKey(descriptor)]++;
            activeItems.Add(item);
            UpdateActiveCategoryCount();
        }
    }

    private void CountExistingItems()
    {
        ICollection<EquipmentItem> items = MachineGrid.GetActiveCubes();
        foreach (EquipmentItem item in items)
        {
            AddItem(item);
        }
    }

    private void UpdateActiveCategoryCount()
    {
        // The count is rebuilt from scratch over every key on each change.
        activeCategoryCount = 0;
        foreach (KeyValuePair<int, uint> entry in itemCounts)
        {
            if (entry.Value > 0u)
            {
                activeCategoryCount++;
            }
        }
    }
}
