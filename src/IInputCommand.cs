/*
 * Input component that runs through one parameterless Execute call.
 */
using Svelto.ES.Legacy;

internal interface IInputCommand : IInputComponent, IComponent
{
    void Execute();
}
