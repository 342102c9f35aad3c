/*
 * Input component driven by one parameterless Process call.
 */
using Svelto.ES.Legacy;

internal interface IInputProcessor : IInputComponent, IComponent
{
    void Process();
}
