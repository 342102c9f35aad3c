/*
 * Character input component with add/remove pairs for callbacks that receive InputCharacterData.
 */
using Svelto.ES.Legacy;

internal interface IRemoteCharacterInput : CharacterInputBase, IInputComponent, IComponent
{
    void AddCharacterInputListener(System.Action<InputCharacterData> listener);
    void RemoveCharacterInputListener(System.Action<InputCharacterData> listener);
}
