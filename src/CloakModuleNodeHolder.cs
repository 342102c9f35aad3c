using Svelto.ES;

/// <summary>
/// Registers a CloakModuleNode built from this GameObject's components.
/// </summary>
sealed class CloakModuleNodeHolder : UnityNodeHolder<CloakModuleNode>
{
}
