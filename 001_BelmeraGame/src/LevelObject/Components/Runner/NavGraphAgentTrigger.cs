using System.Collections.Generic;
using Belmera.Common.Triggers;
using Belmera.Game.NavGraph;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Runner
{
    /// <summary>
    /// Fires once the agent of the first level object with the trigger's tags has a path to a
    /// point tagged TargetPointTag.
    /// </summary>
    [CreateAssetMenu(menuName = "Belmera/Trigger/Nav graph agent trigger", fileName = "NavGraphAgentTrigger")]
    public class NavGraphAgentTrigger : TriggerWithLevelObject<NavGraphEvent, NavGraphEventType, Game.NavGraph.NavGraph>
    {
        [SerializeField] private string _targetPointTag;

        public string TargetPointTag => _targetPointTag;

        public override ITriggerHandler GetHandler()
        {
            var levelObjects = new List<LevelObject>();
            SceneSingleton<Level.Level>.Instance.GetLevelObjectsByTags(LevelObjectTags, ref levelObjects);

            return new NavGraphAgentTriggerHandler(NeededCount, EventType, this, levelObjects[0]);
        }

        /// <summary>
        /// Graph events name no level object; the handler checks paths itself instead.
        /// </summary>
        protected override LevelObject GetEventLevelObject(NavGraphEvent triggerEvent)
        {
            return null;
        }
    }
}
