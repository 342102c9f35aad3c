/// <summary>
/// Applies a float amount to the entry chosen by an integer index.
/// </summary>
internal interface IChangeApplier
{
    void ApplyChange(float amount, int index);
}
