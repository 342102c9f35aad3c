/*
 * Selects, sets or clears integer-indexed slots that hold uint values. It has add/remove pairs for
 * index, index-value and index-change callbacks.
 */
using System;

internal interface IIndexedSlots
{
    void AddIndexListener(Action<int> listener);
    void RemoveIndexListener(Action<int> listener);
    void AddIndexValueListener(Action<int, uint> listener);
    void RemoveIndexValueListener(Action<int, uint> listener);
    void AddIndexChangeListener(Action<int> listener);
    void RemoveIndexChangeListener(Action<int> listener);
    void SelectIndex(int index);
    void SetIndexValue(int index, uint value);
    void ClearIndex(int index);
}
