using Belmera.Common.Events;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// Raised by a trigger handler when its trigger fires.
    /// </summary>
    public class TriggerHandlerEvent : BaseEvent<TriggerHandlerEventType, ITriggerHandler>
    {
        public TriggerHandlerEvent(TriggerHandlerEventType eventSubtype, ITriggerHandler target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
