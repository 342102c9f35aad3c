using System;

/// <summary>
/// The match's cursor mode; it starts in Default and tells its listeners each switch.
/// </summary>
sealed class SimulationCursorMode : ICursorMode
{
    public CursorMode currentMode { get; private set; }

    public event Action<CursorMode> OnSwitch;

    public void SwitchMode(CursorMode mode)
    {
        currentMode = mode;
        if (OnSwitch != null)
        {
            OnSwitch(mode);
        }
    }
}
