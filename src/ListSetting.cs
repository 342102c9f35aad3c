/*
 * Pairs an enabled flag and a label with a list of string items.
 */
using System.Collections.Generic;

internal struct ListSetting
{
    public bool IsEnabled;
    public string Label;
    public IList<string> Items;
}
