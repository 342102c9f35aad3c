// Stand-in for the Overwolf game-events native library: no overlay runs here, so each triggered
// event is only recorded, with the handle it was sent to, in triggeredEvents. No Overwolf client
// runs unless the host or a test sets clientRunning, and its events database is open only while
// databaseOpen is set too.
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

        public static bool clientRunning;
        public static bool databaseOpen;

        static int _lastHandle;

        /// <summary>
        /// A new handle to the running client's events library; IntPtr.Zero when no client runs.
        /// </summary>
        public static IntPtr owgame_events_create()
        {
            return clientRunning ? new IntPtr(++_lastHandle) : IntPtr.Zero;
        }

        public static bool owgame_events_is_database_open(IntPtr handle)
        {
            return handle != IntPtr.Zero && clientRunning && databaseOpen;
        }

        public static void owgame_events_trigger_event(IntPtr handle, ref OwGameEvent gameEvent)
        {
            triggeredEvents.Add(new KeyValuePair<IntPtr, OwGameEvent>(handle, gameEvent));
        }
    }
}
