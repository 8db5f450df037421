/*
 * Trigger asset, creatable from the editor's asset menu, that reacts to ObjectProducerEvent and
 * resolves each event to the level object owning the producing component.
 */
using Belmera.Common.Triggers;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    [CreateAssetMenu(
        menuName = "Belmera/Trigger/Object producer trigger",
        fileName = "ObjectProducerTrigger")]
    public class ObjectProducerTrigger :
        TriggerWithLevelObject<ObjectProducerEvent, ObjectProducerEventType, ObjectProducerComponent>
    {
        protected override LevelObject GetEventLevelObject(ObjectProducerEvent triggerEvent)
        {
            return triggerEvent.Target.LevelObject;
        }
    }
}
