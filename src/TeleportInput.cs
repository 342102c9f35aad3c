/// <summary>
/// Turns teleport button presses into teleport commands. A press tells the cooldown controller that
/// an attempt started. A release ends the attempt, and a TeleportCommand is built and run only if
/// the controller then allows teleporting and the cursor is in Default mode. SetInputLocked makes
/// both presses and releases return early. A press handled before a lock can therefore have its
/// release dropped, which leaves the controller's attempt open.
/// </summary>
sealed class TeleportInput : ComponentBase, IInputComponent, Svelto.ES.Legacy.IComponent
{
    readonly CommandBuilder _commandFactory;
    readonly ICursorMode _cursorMode;
    readonly ITeleportCooldownController _cooldownController;
    bool _inputLocked;

    public TeleportInput(CommandBuilder commandFactory, ICursorMode cursorMode, ITeleportCooldownController cooldownController)
    {
        _commandFactory = commandFactory;
        _cursorMode = cursorMode;
        _cooldownController = cooldownController;
    }

    /// <summary>
    /// While locked, presses and releases are ignored.
    /// </summary>
    public void SetInputLocked(bool locked)
    {
        _inputLocked = locked;
    }

    public void OnTeleportStateChanged(bool pressed)
    {
        if (_inputLocked)
            return;
        if (pressed)
        {
            _cooldownController.TeleportAttemptStarted();
        }
        else
        {
            _cooldownController.TeleportAttemptEnded();

            if (_cooldownController.TeleportIsAllowed() && _cursorMode.currentMode == CursorMode.Default)
            {
                TeleportCommand command = _commandFactory.Build<TeleportCommand>();
                command.Execute();
            }
        }
    }
}
