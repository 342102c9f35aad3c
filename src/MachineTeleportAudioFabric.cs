sealed class MachineTeleportAudioFabric : IMachineTeleportAudio
{
}
