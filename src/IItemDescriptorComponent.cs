/// <summary>
/// The kind of item a weapon or module is.
/// </summary>
public interface IItemDescriptorComponent
{
    IItemDescriptor itemDescriptor { get; }
}
