internal interface IMachineTeleportAudio
{
}
