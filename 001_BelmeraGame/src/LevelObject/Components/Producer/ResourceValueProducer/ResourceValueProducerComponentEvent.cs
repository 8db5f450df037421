/*
 * Event announcing a resource value producer's notice, such as Produced after resources are added,
 * with the component as its target.
 */
using Belmera.Common.Events;

namespace Belmera.Game.LevelObject.Components.Producer.ResourceValueProducer
{
    public class ResourceValueProducerComponentEvent :
        BaseEvent<ResourceValueProducerComponentEventType, ResourceValueProducerComponent>
    {
        public ResourceValueProducerComponentEvent(ResourceValueProducerComponentEventType componentEventSubtype,
            ResourceValueProducerComponent target)
        {
            EventSubtype = componentEventSubtype;
            Target = target;
        }
    }
}
