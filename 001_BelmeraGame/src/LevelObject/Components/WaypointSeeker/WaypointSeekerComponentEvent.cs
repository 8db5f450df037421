using Belmera.Common.Events;

namespace Belmera.Game.LevelObject.Components.WaypointSeeker
{
    /// <summary>
    /// Event naming a waypoint seeker and what happened to it.
    /// </summary>
    public class WaypointSeekerComponentEvent :
        BaseEvent<WaypointSeekerComponentEventType, WaypointSeekerComponent>
    {
    }
}
