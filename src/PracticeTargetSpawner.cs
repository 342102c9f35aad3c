sealed class PracticeTargetSpawner
{
}
