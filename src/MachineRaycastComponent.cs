using Svelto.ES.Legacy;

sealed class MachineRaycastComponent : IComponent
{
}
