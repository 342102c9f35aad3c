sealed class DetectorEntry
{
}
