/*
 * Keeps item descriptors in slot order, builds them from integer keys and turns them back into
 * keys with Serialise. Remove leaves a null hole so later slots keep their numbers; Serialise
 * writes a hole as 0, and the constructor skips zeros. Saving and loading therefore closes the
 * holes.
 */
using System;
using Svelto.DataStructures;

public sealed class WeaponOrder
{
	private FasterList<IItemDescriptor> _weaponCategories = new FasterList<IItemDescriptor>(MAX_WEAPON_CATEGORY_PER_MACHINE);

	/// <summary>
	/// This is only the lists' starting capacity. Add does not check it.
	/// </summary>
	public static int MAX_WEAPON_CATEGORY_PER_MACHINE = 5;

	public WeaponOrder(int[] indexes)
	{
		_weaponCategories = new FasterList<IItemDescriptor>(MAX_WEAPON_CATEGORY_PER_MACHINE);
		int index = 0;

		for (; index < indexes.Length; index++)
		{
			int itemDescriptorKey = indexes[index];
			// A zero key is an empty slot. Skipping it moves the later entries down by one.
			if (itemDescriptorKey == 0)
				continue;

			int category, size;
			ItemDescriptorKey.GetItemInfoFromKey(itemDescriptorKey, out category, out size);

			// Enum.GetName returns null for a number with no named member, and Enum.Parse then
			// throws.
			ItemCategory itemCategory  = (ItemCategory) Enum.Parse(typeof(ItemCategory), Enum.GetName(typeof(ItemCategory), category));
			ItemSize     itemSizeClass = (ItemSize) Enum.Parse(typeof(ItemSize), Enum.GetName(typeof(ItemSize), size));

			IItemDescriptor desc;
			// The shield, cloak and teleport categories become modules; every other category
			// becomes a weapon.
			if (itemCategory == ItemCategory.ShieldModule || itemCategory == ItemCategory.CloakModule ||
			    itemCategory == ItemCategory.TeleportModule)
				desc = new ModuleDescriptor(itemCategory, itemSizeClass);
			else
				desc = new WeaponDescriptor(itemCategory, itemSizeClass);

			_weaponCategories.Add(desc);
		}
	}

	/// <summary>
	/// Returns the live list, so a caller's changes alter this order.
	/// </summary>
	public FasterList<IItemDescriptor> List()
	{
		return _weaponCategories;
	}

	public void Clear()
	{
		_weaponCategories.Clear();
	}

	/// <summary>
	/// Skips the null holes left by Remove.
	/// </summary>
	public IItemDescriptor GetFirstSubCategory()
	{
		for (int index = 0; index < _weaponCategories.Count; index++)
		{
			IItemDescriptor desc = _weaponCategories[index];

			if (desc != null)
			{
				return desc;
			}
		}

		return null;
	}

	/// <summary>
	/// An index past the end gives null, and so does a removed slot.
	/// </summary>
	public IItemDescriptor GetItemDescriptorByIndex(int index)
	{
		if (index >= _weaponCategories.Count)
		{
			return null;
		}
		else
		{
			return _weaponCategories[index];
		}
	}

	/// <summary>
	/// One-based. A descriptor that isn't listed gives IndexOf -1, so the text is "0".
	/// </summary>
	public string GetWeaponOrderText(IItemDescriptor desc)
	{
		return (GetIndexBySubCategory(desc) + 1).ToString();
	}

	public int GetIndexBySubCategory(IItemDescriptor desc)
	{
		return _weaponCategories.IndexOf(desc);
	}

	/// <summary>
	/// A descriptor already listed is rejected. New ones always go at the end and never fill a
	/// hole.
	/// </summary>
	public bool Add(IItemDescriptor desc)
	{
		if (!Contains(desc))
		{
			_weaponCategories.Add(desc);
			return true;
		}
		else
		{
			return false;
		}
	}

	public void Remove(IItemDescriptor desc)
	{
		int index = GetIndexBySubCategory(desc);
		if (index > -1)
		{
			// Count still includes this slot.
			_weaponCategories[index] = null;
		}
	}

	public int Count()
	{
		return _weaponCategories.Count;
	}

	public int WeaponCount()
	{
		int count = 0;
		for (int index = 0; index < _weaponCategories.Count; index++)
		{
			// Only slots that are filled and whose descriptor is activable are counted.
			if (_weaponCategories[index] != null && _weaponCategories[index].isActivable)
			{
				count++;
			}
		}

		return count;
	}

	public bool Contains(IItemDescriptor desc)
	{
		return _weaponCategories.Contains(desc);
	}

	/// <summary>
	/// Gives each category once, in the order first seen.
	/// </summary>
	public FasterList<ItemCategory> GetItemCategories()
	{
		FasterList<ItemCategory> categories = new FasterList<ItemCategory>();

		for (int index = 0; index < _weaponCategories.Count; index++)
		{
			IItemDescriptor desc = _weaponCategories[index];
			if (desc != null)
			{
				ItemCategory category = desc.itemCategory;

				if (!categories.Contains(category))
				{
					categories.Add(category);
				}
			}
		}

		return categories;
	}

	//For serialisation
	private FasterList<int> _serialisedWeaponCategories = new FasterList<int>();

	/// <summary>
	/// The same list is cleared and refilled on every call; ToArray hands back a new array.
	/// </summary>
	public int[] Serialise()
	{
		_serialisedWeaponCategories.Clear();

		for (int index = 0; index < _weaponCategories.Count; index++)
		{
			IItemDescriptor desc = _weaponCategories[index];
			_serialisedWeaponCategories.Add(desc != null ? ItemDescriptorKey.GenerateKey(desc) : 0);
		}

		return _serialisedWeaponCategories.ToArray();
	}
}
