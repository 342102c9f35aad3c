using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.Ticker;

/// <summary>
/// Hands player input on: each tick its plugins fill one frame of character input, in their order,
/// and every character input component added receives it. Without the input focus the frame stays
/// empty.
/// </summary>
sealed class InputEngine : IEngine, ITickable
{
    readonly InputFocusState _focusState;
    readonly IInputPlugin[] _plugins;
    readonly List<CharacterInputBase> _components = new List<CharacterInputBase>();

    public InputEngine(InputFocusState focusState, IInputPlugin[] plugins)
    {
        _focusState = focusState;
        _plugins = plugins;
    }

    void IEngine.Add(IComponent component)
    {
        if (component is CharacterInputBase)
            _components.Add((CharacterInputBase)component);
    }

    void IEngine.Remove(IComponent component)
    {
        if (component is CharacterInputBase)
            _components.Remove((CharacterInputBase)component);
    }

    void ITickable.Tick(float deltaSec)
    {
        var input = new InputCharacterData();
        if (_focusState.HasFocus())
            foreach (IInputPlugin plugin in _plugins)
                plugin.Fill(input);
        foreach (CharacterInputBase component in _components.ToArray())
            component.HandleCharacterInput(input);
    }
}
