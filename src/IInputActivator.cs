/*
 * Input component with a single parameterless Activate call.
 */
using Svelto.ES.Legacy;

internal interface IInputActivator : IInputComponent, IComponent
{
    void Activate();
}
