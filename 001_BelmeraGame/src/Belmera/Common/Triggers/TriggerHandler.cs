/*
 * Between Start and Stop, listens for TEvent on the scene's EventManager, counts events of the set
 * subtype that its Trigger accepts, and dispatches a Triggered event naming itself when the count
 * first equals NeededCount.
 */
using System;
using Belmera.Common.Events;
using Belmera.Utils.Singleton;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// Counts fitting events while started and dispatches TriggerHandlerEvent(Triggered) once, when
    /// the count reaches NeededCount.
    /// </summary>
    public class TriggerHandler<TEvent, TType, TTarget> : ITriggerHandler
        where TEvent : BaseEvent<TType, TTarget>
        where TType : struct, IConvertible
    {
        /// <summary>
        /// Never reset, so restarting a handler keeps its count.
        /// </summary>
        private int _count;

        public TriggerHandler(int neededCount, TType eventType, Trigger<TEvent, TType, TTarget> trigger)
        {
            NeededCount = neededCount;
            EventType = eventType;
            Trigger = trigger;
        }

        protected int NeededCount { get; set; }
        protected TType EventType { get; set; }
        protected Trigger<TEvent, TType, TTarget> Trigger { get; set; }

        public virtual void Start()
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<TEvent>(OnEvent);
        }

        public virtual void Stop()
        {
            // Instance is null when no EventManager exists, and then there is nothing to remove.
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<TEvent>(OnEvent);
        }

        protected virtual void OnEvent(TEvent triggerEvent)
        {
            if (triggerEvent.EventSubtype.Equals(EventType) && Trigger.EventFitsConditions(triggerEvent, this))
            {
                IncreaseCount();
            }
        }

        protected void IncreaseCount()
        {
            _count++;
            // Equality fires only once: with NeededCount 2, the second fitting event dispatches
            // and later ones do not.
            if (_count == NeededCount)
            {
                SceneSingleton<EventManager>.Instance.DispatchEvent(
                    new TriggerHandlerEvent(TriggerHandlerEventType.Triggered, this));
            }
        }
    }
}
