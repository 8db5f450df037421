using System;
using Belmera.Common.Events;
using UnityEngine;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// Fires after NeededCount events of type TEvent with subtype EventType that fit its conditions.
    /// </summary>
    public abstract class Trigger<TEvent, TType, TTarget> : BaseTrigger
        where TEvent : BaseEvent<TType, TTarget>
        where TType : struct, IConvertible
    {
        [SerializeField] private int _neededCount = 1;
        [SerializeField] private TType _eventType;

        public int NeededCount => _neededCount;
        public TType EventType => _eventType;

        public override ITriggerHandler GetHandler()
        {
            return new TriggerHandler<TEvent, TType, TTarget>(NeededCount, EventType, this);
        }

        /// <summary>
        /// Every event of the right subtype fits unless a subclass narrows it.
        /// </summary>
        public virtual bool EventFitsConditions(TEvent triggerEvent, TriggerHandler<TEvent, TType, TTarget> triggerHandler)
        {
            return true;
        }
    }
}
