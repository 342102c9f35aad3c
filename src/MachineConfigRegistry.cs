using System.Collections.Generic;

/// <summary>
/// The configuration of each machine, by machine id.
/// </summary>
sealed class MachineConfigRegistry
{
    readonly Dictionary<int, MachineConfig> _configs = new Dictionary<int, MachineConfig>();

    public void Register(int machineId, MachineConfig config)
    {
        _configs[machineId] = config;
    }

    /// <summary>
    /// The machine's configuration; null for a machine that has none.
    /// </summary>
    public MachineConfig GetConfig(int machineId)
    {
        MachineConfig config;
        _configs.TryGetValue(machineId, out config);
        return config;
    }
}
