using System;

/// <summary>
/// The current cursor mode, and an event raised with the new mode when it switches.
/// </summary>
internal interface ICursorMode
{
    CursorMode currentMode { get; }
    event Action<CursorMode> OnSwitch;
}
