/*
 * Reports a current float value and a value and count for each CubeTypeID, resets tracking, and
 * manages float-and-uint callbacks.
 */
using System;

internal interface IValueTracker
{
    void AddHealthChangedListener(Action<float, uint> listener);
    void RemoveHealthChangedListener(Action<float, uint> listener);
    float GetCurrentValue();
    void GetCubeStats(CubeTypeID cubeType, out float value, out uint count);
    void ResetTracking();
}
