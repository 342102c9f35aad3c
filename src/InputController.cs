/// <summary>
/// Whether the player's input drives the machine.
/// </summary>
internal sealed class InputController
{
    bool _inputEnabled = true;

    public void SetInputEnabled(bool enabled)
    {
        _inputEnabled = enabled;
    }
}
