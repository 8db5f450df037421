/*
 * Event for a stated game objects component. It has no constructor, so Init must set the subtype
 * and target before dispatch.
 */
using Belmera.Common.Events;

namespace Belmera.Game.LevelObject.Components.StatedGameObjects
{
    public class StatedGameObjectsComponentEvent :
        BaseEvent<StatedGameObjectsComponentEventType, StatedGameObjectsComponent>
    {
        public void Init(StatedGameObjectsComponentEventType eventSubtype, StatedGameObjectsComponent target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
            
    }
}
