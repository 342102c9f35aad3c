using System.Collections.Generic;

/// <summary>
/// The configuration of each machine, by machine id.
/// </summary>
sealed class bat
{
    readonly Dictionary<int, avg> _configs = new Dictionary<int, avg>();

    public void Register(int machineId, avg config)
    {
        _configs[machineId] = config;
    }

    /// <summary>
    /// The machine's configuration; null for a machine that has none.
    /// </summary>
    public avg uvt(int machineId)
    {
        avg config;
        _configs.TryGetValue(machineId, out config);
        return config;
    }
}
