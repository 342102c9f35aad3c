/*
 * Describes a module by category and size; two descriptors are equal exactly when both match.
 * Every Equals path ends at the == operator, while hashing uses ItemDescriptorKey.GenerateKey,
 * which must agree with that equality for hashed collections.
 */
using System;
using System.Collections.Generic;

public class ModuleDescriptor : IEquatable<IItemDescriptor>, IEqualityComparer<IItemDescriptor>, IItemDescriptor
{
	public ModuleDescriptor(ItemCategory itemCategory, ItemSize itemSize)
	{
		this.itemCategory = itemCategory;
		this.itemSize = itemSize;
	}

	bool IEquatable<IItemDescriptor>.Equals(IItemDescriptor other)
	{
		return this.Equals((object)other);
	}

	public bool Equals(IItemDescriptor x, IItemDescriptor y)
	{
		// Calls through x, so a null x throws NullReferenceException rather than returning false.
		return ((IEquatable<IItemDescriptor>)x).Equals(y);
	}

	public int GetHashCode(IItemDescriptor obj)
	{
		return obj.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		// Any object that is not a ModuleDescriptor becomes null here and so compares unequal.
		return this == (obj as ModuleDescriptor);
	}

	public override int GetHashCode()
	{
		return ItemDescriptorKey.GenerateKey(this);
	}

	public ItemCategory itemCategory { get; set; }

	public ItemSize itemSize { get; set; }

	public bool isActivable
	{
		get { return true; }
	}

	public ItemCategory moduleType
	{
		get
		{
			// Parses the category's own string form back into the enum, giving the same value as
			// itemCategory.
			return (ItemCategory)Enum.Parse(typeof(ItemCategory), itemCategory.ToString());
		}
	}

	public static bool operator ==(ModuleDescriptor a, ModuleDescriptor b)
	{
		// Two nulls, or the same descriptor, compare equal; casting to object keeps the null check
		// from recursing into the operator.
		if (ReferenceEquals(a, b))
			return true;
		if (((object)a) == null || ((object)b) == null)
			return false;
		return a.itemCategory == b.itemCategory && a.itemSize == b.itemSize;
	}

	public static bool operator !=(ModuleDescriptor a, ModuleDescriptor b)
	{
		return !(a == b);
	}
}
