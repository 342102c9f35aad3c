/*
 * Character input component with add/remove pairs for InputCharacterData callbacks, declared like
 * IRemoteCharacterInput.
 */
using Svelto.ES.Legacy;

internal interface InputRelayBase : CharacterInputBase, IInputComponent, IComponent
{
    void AddCharacterInputListener(System.Action<InputCharacterData> listener);
    void RemoveCharacterInputListener(System.Action<InputCharacterData> listener);
}
