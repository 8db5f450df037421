/*
 * Trigger asset, created from the editor asset menu, that listens for waypoint seeker events and
 * maps each one to the level object owning the seeker component.
 */
using Belmera.Common.Triggers;
using Belmera.Game.LevelObject.Components.StatesMachine;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.WaypointSeeker
{
    [CreateAssetMenu(menuName = "Belmera/Trigger/Waypoint seeker trigger")]
    public class WaypointSeekerComponentTrigger :
        TriggerWithLevelObject<WaypointSeekerComponentEvent, WaypointSeekerComponentEventType, WaypointSeekerComponent>
    {
        protected override LevelObject GetEventLevelObject(WaypointSeekerComponentEvent triggerEvent)
        {
            return triggerEvent.Target.LevelObject;
        }
    }
}
