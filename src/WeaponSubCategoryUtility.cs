/// <summary>
/// Names the sprite of each kind of weapon, by its category and size.
/// </summary>
internal sealed class WeaponSubCategoryUtility
{
    public string GetWeaponSpriteBySubCategory(IItemDescriptor descriptor)
    {
        return string.Format("{0}_{1}", descriptor.itemCategory, descriptor.itemSize);
    }
}
