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
        // The delegate is read once, so a handler removed by another thread cannot leave it null
        // between the check and the call.
        Action<InputCharacterData> handler = characterInputHandler;
        if (handler != null)
        {
            handler(input);
        }
    }
}
