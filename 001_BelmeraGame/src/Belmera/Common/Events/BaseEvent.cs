using System;

namespace Belmera.Common.Events
{
    /// <summary>
    /// Event sent through the EventManager: a subtype and the object it concerns.
    /// </summary>
    /// <typeparam name="TType">Enum class of an event type.</typeparam>
    /// <typeparam name="TTarget">Type of the object the event concerns.</typeparam>
    public abstract class BaseEvent<TType, TTarget>
        where TType : struct, IConvertible
    {
        public TType EventSubtype { get; protected set; }

        public TTarget Target { get; protected set; }
    }
}
