using System;
using OWGameEvents;

/// <summary>
/// The game's link to the Overwolf game-events library, one per process: its handle is made the
/// first time it is asked for while an Overwolf client runs, and stays IntPtr.Zero until then.
/// </summary>
sealed class OwGameEventsSession
{
    IntPtr _handle;

    public IntPtr GetHandle()
    {
        if (_handle == IntPtr.Zero)
        {
            _handle = OwGameEventsDllWrapper.owgame_events_create();
        }
        return _handle;
    }
}
