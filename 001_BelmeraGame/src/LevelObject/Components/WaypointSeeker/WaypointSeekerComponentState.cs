/*
 * Waypoint seeker state: only the base state type and LevelObject state names, with nothing added.
 */
using Belmera.Game.LevelObject.Components.StatesMachine;

namespace Belmera.Game.LevelObject.Components.WaypointSeeker
{
    [System.Serializable]
    public class WaypointSeekerComponentState : BaseComponentState<WaypointSeekerComponentStateType>
    {
    }
}
