/*
 * Input component that takes an InputMouseData through ApplyMouseData.
 */
using Svelto.ES.Legacy;

internal interface IMouseInput : IInputComponent, IComponent
{
    void ApplyMouseData(InputMouseData mouseData);
}
