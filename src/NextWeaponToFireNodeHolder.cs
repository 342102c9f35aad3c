using Svelto.ES;

/// <summary>
/// Registers a NextWeaponToFireNode built from this GameObject's components.
/// </summary>
public sealed class NextWeaponToFireNodeHolder : UnityNodeHolder<NextWeaponToFireNode>
{
}
