/*
 * Lets any MonoBehaviour call this.PostEvent, this.RegisterListener or this.RemoveEvent. Each
 * method forwards to the EventDispatcher singleton and ignores the MonoBehaviour it is called on,
 * so listeners are tracked only by event and callback.
 */
using System;
using UnityEngine;

namespace DemoObserver
{
    public static class EventDispatcherExtension
    {
        public static void RegisterListener(this MonoBehaviour listener, EventID eventID, Action<object> callback)
        {
            EventDispatcher.Instance.RegisterListener(eventID, callback);
        }

        public static void PostEvent(this MonoBehaviour listener, EventID eventID, object param)
        {
            EventDispatcher.Instance.PostEvent(eventID, param);
        }

        public static void PostEvent(this MonoBehaviour sender, EventID eventID)
        {
            // Listeners of this overload receive null as their parameter.
            EventDispatcher.Instance.PostEvent(eventID, null);
        }

        public static void RemoveEvent(this MonoBehaviour sender, EventID eventID, Action<object> callback)
        {
            EventDispatcher.Instance.RemoveListener(eventID, callback);
        }
    }
}
