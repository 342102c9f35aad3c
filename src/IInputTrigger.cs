/*
 * Input component fired through one parameterless Fire call.
 */
using Svelto.ES.Legacy;

internal interface IInputTrigger : IInputComponent, IComponent
{
    void Fire();
}
