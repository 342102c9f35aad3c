using System;

/// <summary>
/// Names of the Fabric events, indexed by their AudioFabricGameEvents value.
/// </summary>
internal static class AudioFabricEvent
{
    public static readonly string[] StringEvents = Enum.GetNames(typeof(AudioFabricGameEvents));

    public static string Name(AudioFabricGameEvents audioEvent)
    {
        return StringEvents[(int)audioEvent];
    }
}
