/// <summary>
/// An empty sealed class with no state or methods.
/// </summary>
sealed class SpawnProtectionController
{
}
