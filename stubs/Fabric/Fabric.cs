// Stand-in for the Fabric audio library: the EventManager records every posted event and plays
// nothing; tests and the host read postedEvents.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public enum EventAction
    {
        PlaySound,
        StopSound
    }

    public struct PostedEvent
    {
        public string name;
        public EventAction action;
        public object parameter;
        public GameObject parentGameObject;
    }

    /// <summary>
    /// Lives on its own scene object, as the engine's does, so a new scene starts with no events.
    /// </summary>
    public class EventManager : MonoBehaviour
    {
        static EventManager _instance;

        public readonly List<PostedEvent> postedEvents = new List<PostedEvent>();

        public static EventManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new GameObject("EventManager").AddComponent<EventManager>();
                return _instance;
            }
        }

        public void PostEvent(string eventName)
        {
            PostEvent(eventName, EventAction.PlaySound, null, null);
        }

        public void PostEvent(string eventName, EventAction eventAction)
        {
            PostEvent(eventName, eventAction, null, null);
        }

        public void PostEvent(string eventName, EventAction eventAction, object parameter, GameObject parentGameObject)
        {
            postedEvents.Add(new PostedEvent { name = eventName, action = eventAction, parameter = parameter, parentGameObject = parentGameObject });
        }
    }

    /// <summary>
    /// A mixer group of the audio settings.
    /// </summary>
    public class GroupComponent : MonoBehaviour
    {
    }
}
