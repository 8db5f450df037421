/*
 * Waypoint seeker component whose state hooks are all empty. It only takes part in the base state
 * machine and serves as the target of waypoint seeker events.
 */
using Belmera.Game.Level;
using Belmera.Game.LevelObject.Components.StatesMachine;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.WaypointSeeker
{
    public class WaypointSeekerComponent : BaseComponent<WaypointSeekerComponentState, WaypointSeekerComponentStateType>
    {
        protected override void ActivateCurrentState()
        {
        }

        protected override void OnActivationComplete()
        {
        }

        protected override void DeactivateCurrentState()
        {
        }

    }
}
