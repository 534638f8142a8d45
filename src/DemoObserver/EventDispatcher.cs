using System;
using System.Collections.Generic;
using UnityEngine;

namespace DemoObserver
{
    /// <summary>
    /// One shared dispatcher: listeners register a callback for an EventID and every post calls
    /// them in the order they registered. It lives on its own object in the scene, so a new scene
    /// gets a new dispatcher with no listeners.
    /// </summary>
    public class EventDispatcher : MonoBehaviour
    {
        private static EventDispatcher instance;
        private readonly Dictionary<EventID, Action<object>> listeners = new Dictionary<EventID, Action<object>>();

        public static EventDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("EventDispatcher").AddComponent<EventDispatcher>();
                }
                return instance;
            }
        }

        public void RegisterListener(EventID eventID, Action<object> callback)
        {
            listeners.TryGetValue(eventID, out var current);
            listeners[eventID] = current + callback;
        }

        public void PostEvent(EventID eventID, object param)
        {
            if (listeners.TryGetValue(eventID, out var callbacks) && callbacks != null)
            {
                callbacks(param);
            }
        }

        public void RemoveListener(EventID eventID, Action<object> callback)
        {
            if (listeners.TryGetValue(eventID, out var current))
            {
                listeners[eventID] = current - callback;
            }
        }
    }
}
