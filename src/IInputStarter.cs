/*
 * Input component whose work starts through a parameterless Begin call.
 */
using Svelto.ES.Legacy;

internal interface IInputStarter : IInputComponent, IComponent
{
    void Begin();
}
