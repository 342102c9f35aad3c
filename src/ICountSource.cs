/*
 * Exposes a uint count, a readiness check, and add/remove pairs for callbacks that take a uint.
 */
using System;

internal interface ICountSource
{
    void AddCountListener(Action<uint> listener);
    void RemoveCountListener(Action<uint> listener);
    bool IsReady();
    uint GetCount();
}
