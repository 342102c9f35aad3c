/// <summary>
/// Lists the currency kinds SC and HC, plus SellSC.
/// </summary>
public enum CurrencyType
{
    SC,
    HC,
    SellSC
}
