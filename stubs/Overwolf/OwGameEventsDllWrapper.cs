// Stand-in for the Overwolf game-events native library: no overlay runs here, so each triggered
// event is only recorded, with the handle it was sent to, in triggeredEvents.
using System;
using System.Collections.Generic;

namespace OWGameEvents
{
    public static class OwGameEventsDllWrapper
    {
        public struct OwGameEvent
        {
            public string name;
            public string data;

            public void SetName(string eventName)
            {
                name = eventName;
            }

            public void SetData(string eventData)
            {
                data = eventData;
            }
        }

        public static readonly List<KeyValuePair<IntPtr, OwGameEvent>> triggeredEvents = new List<KeyValuePair<IntPtr, OwGameEvent>>();

        public static void owgame_events_trigger_event(IntPtr handle, ref OwGameEvent gameEvent)
        {
            triggeredEvents.Add(new KeyValuePair<IntPtr, OwGameEvent>(handle, gameEvent));
        }
    }
}
