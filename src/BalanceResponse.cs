using System.Collections.Generic;

/// <summary>
/// The balance the server answers: the currencies (soft, hard) and the item amounts by item id.
/// </summary>
internal sealed class BalanceResponse
{
    public readonly uint[] currencies;
    public readonly Dictionary<uint, uint> items;

    public BalanceResponse(uint[] currencies, Dictionary<uint, uint> items)
    {
        this.currencies = currencies;
        this.items = items;
    }
}
