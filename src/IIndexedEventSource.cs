/*
 * Declares add and remove pairs for index, label and value change listeners, each given an int
 * index first, plus a method that sets index and value together.
 */
using System;

internal interface IIndexedEventSource
{
    void AddOnIndexChanged(Action<int> listener);
    void RemoveOnIndexChanged(Action<int> listener);
    void AddOnLabelChanged(Action<int, string> listener);
    void RemoveOnLabelChanged(Action<int, string> listener);
    void AddOnValueChanged(Action<int, int> listener);
    void RemoveOnValueChanged(Action<int, int> listener);
    void SetIndexAndValue(int index, int value);
}
