/*
 * Input component that switches to a BSMode and exposes an OnSwitch event carrying a BSMode.
 */
using System;
using Svelto.ES.Legacy;

internal interface IBuildModeSwitcher : IInputComponent, IComponent
{
    event Action<BSMode> OnSwitch;
    void SwitchMode(BSMode mode);
}
