/*
 * Extends TriggerHandler with a LevelObject that subclasses can read through TargetLevelObject;
 * counting and firing stay as in the base handler.
 */
using System;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// Handler that remembers the level object its trigger watches.
    /// </summary>
    public class TriggerWithLevelObjectHandler<TEvent, TType, TTarget> : TriggerHandler<TEvent, TType, TTarget>
        where TEvent : BaseEvent<TType, TTarget>
        where TType : struct, IConvertible
    {
        /// <summary>
        /// Leaves TargetLevelObject null; the overload below sets it.
        /// </summary>
        public TriggerWithLevelObjectHandler(int neededCount, TType eventType, Trigger<TEvent, TType, TTarget> trigger)
            : base(neededCount, eventType, trigger)
        {
        }

        /// <summary>
        /// Takes the same counting arguments as the base, plus the object to remember.
        /// </summary>
        public TriggerWithLevelObjectHandler(int neededCount, TType eventType, Trigger<TEvent, TType, TTarget> trigger,
            LevelObject targetLevelObject) : base(neededCount, eventType, trigger)
        {
            TargetLevelObject = targetLevelObject;
        }

        protected LevelObject TargetLevelObject { get; set; }
    }
}
