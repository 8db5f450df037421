/*
 * Trigger asset, created from the editor asset menu, that listens for
 * ResourceValueProducerComponentEvent. It resolves each event to the level object owning the
 * producer, so trigger rules can target specific objects.
 */
using Belmera.Common.Triggers;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer.ResourceValueProducer
{
    [CreateAssetMenu(
        menuName = "Belmera/Trigger/Resource value producer trigger",
        fileName = "ResourceValueProducerTrigger")]
    public class ResourceValueProducerComponentTrigger :
        TriggerWithLevelObject<ResourceValueProducerComponentEvent, ResourceValueProducerComponentEventType,
            ResourceValueProducerComponent>
    {
        protected override LevelObject GetEventLevelObject(ResourceValueProducerComponentEvent triggerEvent)
        {
            return triggerEvent.Target.LevelObject;
        }
    }
}
