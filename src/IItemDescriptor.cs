/// <summary>
/// Identifies a kind of item by category and size.
/// </summary>
public interface IItemDescriptor
{
    ItemCategory itemCategory { get; }
    ItemSize itemSize { get; }
    bool isActivable { get; }
}
