/*
 * Static event bus kept per dispatcher type, with one listener list for each closed TDispatcher
 * that all instances of that dispatcher share. Each listener is registered together with an owning
 * handler, so it is unsubscribed when that handler clears its listeners. Dispatch passes the event
 * type and the instance that raised it.
 */
using System;

namespace Belmera.Core.Events
{
    /// <summary>
    /// Behaviour that dispatches certain events.
    /// </summary>
    /// <typeparam name="TType">Enum class of an event type.</typeparam>
    /// <typeparam name="TDispatcher">Self-type.</typeparam>
    public abstract class EventDispatcherBehaviour<TType, TDispatcher> : EventHandlerBehaviour
        where TType : struct, IConvertible
        where TDispatcher : EventDispatcherBehaviour<TType, TDispatcher>
    {
        /// <summary>
        /// Starts as an empty lambda, so invoking it never meets a null delegate even when no
        /// listeners are registered.
        /// </summary>
        private static event Action<TType, TDispatcher> Listeners = (a, b) => { };

        public static void AddListener(EventHandlerBehaviour handler, Action<TType, TDispatcher> listener)
        {
            Listeners += listener;
            // Ties the listener's lifetime to the handler: when the handler raises ClearListeners
            // on destroy, the listener is removed from the static event.
            handler.ClearListeners += () => RemoveListener(listener);
        }

        public static void RemoveListener(Action<TType, TDispatcher> listener)
        {
            Listeners -= listener;
        }

        protected void Dispatch(TType type)
        {
            // The cast goes through object because this cannot be cast straight to a type
            // parameter. It relies on TDispatcher being the concrete self-type.
            Listeners(type, (TDispatcher) (object) this);
        }
    }
}
