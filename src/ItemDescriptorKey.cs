/// <summary>
/// Packs a category and size into one int key and back. The category is stored one above its
/// value, so no real item gets key 0, which marks an empty slot.
/// </summary>
public static class ItemDescriptorKey
{
    const int SizeBits = 8;
    const int SizeMask = (1 << SizeBits) - 1;

    public static int GenerateKey(IItemDescriptor descriptor)
    {
        return GenerateKey(descriptor.itemCategory, descriptor.itemSize);
    }

    public static int GenerateKey(ItemCategory category, ItemSize size)
    {
        return (((int)category + 1) << SizeBits) | (int)size;
    }

    public static void GetItemInfoFromKey(int key, out int category, out int size)
    {
        category = (key >> SizeBits) - 1;
        size = key & SizeMask;
    }
}
