using System.Collections.Generic;

/// <summary>
/// The wallet the server answers: the primary and secondary values and the item amounts by item id.
/// </summary>
internal sealed class WalletData
{
    public readonly uint primaryValue;
    public readonly uint secondaryValue;
    public readonly Dictionary<uint, uint> items;

    public WalletData(uint primaryValue, uint secondaryValue, Dictionary<uint, uint> items)
    {
        this.primaryValue = primaryValue;
        this.secondaryValue = secondaryValue;
        this.items = items;
    }
}
