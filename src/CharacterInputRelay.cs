using System;
using System.Runtime.CompilerServices;
using Svelto.ES.Legacy;

/// <summary>
/// Passes character input on to the registered handlers. The input is dropped when there are none.
/// </summary>
internal sealed class CharacterInputRelay : InputRelayBase, ShieldInputComponent, CharacterInputBase, IInputComponent, IComponent
{
    private Action<InputCharacterData> characterInputHandler;

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCharacterInputListener(Action<InputCharacterData> handler)
    {
        characterInputHandler += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCharacterInputListener(Action<InputCharacterData> handler)
    {
        characterInputHandler -= handler;
    }

    public void HandleCharacterInput(InputCharacterData input)
    {
        // A handler removed by another thread after this check could leave the delegate null when
        // it is invoked.
        if (characterInputHandler != null)
        {
            characterInputHandler(input);
        }
    }
}
