using System;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using UnityEngine;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// Trigger that counts only events whose level object has all of its tags; with no tags every
    /// level object fits.
    /// </summary>
    public abstract class TriggerWithLevelObject<TEvent, TType, TTarget> : Trigger<TEvent, TType, TTarget>
        where TEvent : BaseEvent<TType, TTarget>
        where TType : struct, IConvertible
    {
        [SerializeField] private List<string> _levelObjectTags = new List<string>();

        protected IEnumerable<string> LevelObjectTags => _levelObjectTags;

        public override bool EventFitsConditions(TEvent triggerEvent, TriggerHandler<TEvent, TType, TTarget> triggerHandler)
        {
            return GetEventLevelObject(triggerEvent).TagCollection.Contains(_levelObjectTags);
        }

        protected abstract LevelObject GetEventLevelObject(TEvent triggerEvent);
    }
}
