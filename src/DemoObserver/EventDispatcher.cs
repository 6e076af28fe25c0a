using System;
using System.Collections.Generic;
using UnityEngine;

namespace DemoObserver
{
    /// <summary>
    /// Routes events by EventID. It lives on its own object in the current scene, so a scene load
    /// drops every listener and the next use makes a fresh dispatcher.
    /// </summary>
    public class EventDispatcher : MonoBehaviour
    {
        private static EventDispatcher s_instance;

        public static EventDispatcher Instance
        {
            get
            {
                if (s_instance == null)
                {
                    GameObject singleton = new GameObject("EventDispatcher");
                    s_instance = singleton.AddComponent<EventDispatcher>();
                }
                return s_instance;
            }
        }

        private Dictionary<EventID, Action<Component, object>> _listeners = new Dictionary<EventID, Action<Component, object>>();

        public void RegisterListener(EventID eventID, Action<Component, object> callback)
        {
            Action<Component, object> current;
            if (_listeners.TryGetValue(eventID, out current))
                _listeners[eventID] = current + callback;
            else
                _listeners[eventID] = callback;
        }

        public void PostEvent(EventID eventID, object param = null, Component sender = null)
        {
            Action<Component, object> callback;
            if (_listeners.TryGetValue(eventID, out callback) && callback != null)
                callback(sender, param);
        }

        public void ClearAllListener()
        {
            _listeners.Clear();
        }
    }

    public static class EventDispatcherExtension
    {
        /// <summary>
        /// Posts the event with this behaviour as the sender.
        /// </summary>
        public static void PostEvent(this MonoBehaviour listener, EventID eventID, object param = null)
        {
            EventDispatcher.Instance.PostEvent(eventID, param, listener);
        }
    }
}
