/// <summary>
/// Size class of an item.
/// </summary>
public enum ItemSize
{
    Medium
}
