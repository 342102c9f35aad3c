/*
 * Exposes a native handle, capacity, used count, min and max, base and bonus values and names,
 * plus callbacks for opened, closed and dictionary events.
 */
using System;
using Svelto.DataStructures;

internal interface IDataSource
{
    void AddOpenedListener(Action listener);
    void AddClosedListener(Action listener);
    IntPtr GetHandle();
    uint GetCapacity();
    uint GetUsed();
    uint GetMaxValue();
    uint GetMinValue();
    uint GetBaseValue();
    uint GetBonusValue();
    string[] GetNames();
    void AddDictionaryListener(Action<ReadOnlyDictionary<string, ConfigEntry>> listener);
}
