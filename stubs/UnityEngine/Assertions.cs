// Stand-in for the Unity engine's UnityEngine.Assertions namespace, which ProjectileFactory
// imports; none of its members is called.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
