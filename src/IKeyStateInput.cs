/*
 * Input component that takes a map from each KeyCode to a bool state.
 */
using System.Collections.Generic;
using Svelto.ES.Legacy;
using UnityEngine;

internal interface IKeyStateInput : IInputComponent, IComponent
{
    void ApplyKeyStates(Dictionary<KeyCode, bool> keyStates);
}
