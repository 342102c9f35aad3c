/*
 * Describes an item by a settable category and size, with value equality on both fields. Interface
 * Equals, the comparer's Equals and the object override all end in the == operator, while hashing
 * is delegated to ItemDescriptorKey.GenerateKey.
 */
using System;
using System.Collections.Generic;

public class WeaponDescriptor : IEquatable<IItemDescriptor>, IEqualityComparer<IItemDescriptor>, IItemDescriptor
{
    ItemCategory m_itemCategory;
    ItemSize m_itemSize;

    public WeaponDescriptor(ItemCategory category, ItemSize size)
    {
        m_itemCategory = category;
        m_itemSize = size;
    }

    bool IEquatable<IItemDescriptor>.Equals(IItemDescriptor other)
    {
        // The object cast routes through the override below, so any non-WeaponDescriptor
        // implementation becomes null there and compares unequal.
        return Equals((object)other);
    }

    public bool Equals(IItemDescriptor x, IItemDescriptor y)
    {
        // x must implement IEquatable<IItemDescriptor>; a null x throws on the call.
        return ((IEquatable<IItemDescriptor>)x).Equals(y);
    }

    public int GetHashCode(IItemDescriptor item)
    {
        return item.GetHashCode();
    }

    public override bool Equals(object other)
    {
        return this == other as WeaponDescriptor;
    }

    public override int GetHashCode()
    {
        return ItemDescriptorKey.GenerateKey(this);
    }

    public ItemCategory itemCategory
    {
        get
        {
            return m_itemCategory;
        }
        set
        {
            m_itemCategory = value;
        }
    }

    public ItemSize itemSize
    {
        get
        {
            return m_itemSize;
        }
        set
        {
            m_itemSize = value;
        }
    }

    public bool isActivable { get { return true; } }

    public ItemCategory moduleType
    {
        get
        {
            // Parses the category's own name back, yielding the same category value.
            return (ItemCategory) Enum.Parse(typeof(ItemCategory), m_itemCategory.ToString());
        }
    }

    public static bool operator ==(WeaponDescriptor a, WeaponDescriptor b)
    {
        // Either side null gives false, so even null == null is false and null != null is true.
        if (((object)a == null) || ((object)b == null))
            return false;

        if (object.ReferenceEquals(a, b))
            return true;

        // Two separate instances with equal category and size count as equal.
        if((a.itemCategory == b.itemCategory) && (a.itemSize == b.itemSize))
            return true;
        return false;
    }

    public static bool operator !=(WeaponDescriptor a, WeaponDescriptor b)
    {
        return !(a == b);
    }
    
}
