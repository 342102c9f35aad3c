using Svelto.SignalChain;
using UnityEngine;

/// <summary>
/// A button of the pause menu's window: a click sends its ButtonType up to the window.
/// </summary>
internal sealed class PauseMenuButton : MonoBehaviour
{
    public ButtonType buttonType;

    private BubbleSignal<PauseMenuWidgetSimulation> _signal;

    private void Start()
    {
        _signal = new BubbleSignal<PauseMenuWidgetSimulation>(transform);
    }

    private void OnClick()
    {
        _signal.TargetedDispatch(buttonType);
    }
}
