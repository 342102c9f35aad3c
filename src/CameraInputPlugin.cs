/// <summary>
/// Input plugin for the camera, the map and its pings.
/// </summary>
sealed class CameraInputPlugin : IInputPlugin
{
    public void Fill(InputCharacterData input)
    {
        input.Read(CharacterInputAxis.MOUSE_X, CharacterInputAxis.MOUSE_Y, CharacterInputAxis.ZOOM_IN_OUT,
            CharacterInputAxis.SPOT, CharacterInputAxis.SHOW_MAP, CharacterInputAxis.MAP_PING_DANGER,
            CharacterInputAxis.MAP_PING_MOVE_HERE, CharacterInputAxis.MAP_PING_GOING_HERE);
    }
}
