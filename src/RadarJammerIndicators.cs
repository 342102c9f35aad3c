using System.Collections.Generic;

/// <summary>
/// Whether the radar jammer indicator of each machine is shown.
/// </summary>
sealed class RadarJammerIndicators
{
    readonly Dictionary<int, bool> _shown = new Dictionary<int, bool>();

    public void SetShown(int machineId, bool shown)
    {
        _shown[machineId] = shown;
    }
}
