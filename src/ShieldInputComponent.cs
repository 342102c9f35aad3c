/*
 * Character input component with add/remove pairs for InputCharacterData callbacks, shaped like
 * InputRelayBase.
 */
using Svelto.ES.Legacy;

internal interface ShieldInputComponent : CharacterInputBase, IInputComponent, IComponent
{
    void AddCharacterInputListener(System.Action<InputCharacterData> listener);
    void RemoveCharacterInputListener(System.Action<InputCharacterData> listener);
}
