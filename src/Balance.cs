/// <summary>
/// The player's soft and hard currency.
/// </summary>
internal sealed class Balance
{
    public uint softCurrency;
    public uint hardCurrency;
}
