/*
 * Input component that switches to an MMode and exposes an OnSwitch event carrying an MMode.
 */
using System;
using Svelto.ES.Legacy;

internal interface IModeSwitcher : IInputComponent, IComponent
{
    event Action<MMode> OnSwitch;
    void SwitchMode(MMode mode);
}
