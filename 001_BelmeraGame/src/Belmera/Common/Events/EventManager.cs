using System;
using System.Collections.Generic;
using Belmera.Utils.Singleton;

namespace Belmera.Common.Events
{
    /// <summary>
    /// Typed event bus: listeners are kept per event type and called synchronously, in the order
    /// they were added, by DispatchEvent. It is kept across scene loads, because application
    /// singletons add their listeners only once.
    /// </summary>
    public class EventManager : SceneSingleton<EventManager>
    {
        /// <summary>
        /// One multicast delegate per event type. A dispatch calls the delegate it read at its
        /// start, so listeners added or removed by a listener take effect from the next dispatch.
        /// Filled from construction, as listeners may be added before Awake.
        /// </summary>
        private readonly Dictionary<Type, Delegate> _listeners = new Dictionary<Type, Delegate>();

        protected override void Init()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void AddEventListener<T>(Action<T> listener) where T : class
        {
            _listeners.TryGetValue(typeof(T), out Delegate listeners);
            _listeners[typeof(T)] = Delegate.Combine(listeners, listener);
        }

        /// <summary>
        /// Removing a listener that was never added does nothing.
        /// </summary>
        public void RemoveEventListener<T>(Action<T> listener) where T : class
        {
            _listeners.TryGetValue(typeof(T), out Delegate listeners);
            _listeners[typeof(T)] = Delegate.Remove(listeners, listener);
        }

        public void DispatchEvent<T>(T gameEvent) where T : class
        {
            _listeners.TryGetValue(typeof(T), out Delegate listeners);
            ((Action<T>) listeners)?.Invoke(gameEvent);
        }
    }
}
