using Belmera.Common.Events;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// Event naming a level resource entry and what happened to it.
    /// </summary>
    public class ResourceValueEvent : BaseEvent<ResourceValueEventType, ResourceValue>
    {
        public ResourceValueEvent(ResourceValueEventType eventSubtype, ResourceValue target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
