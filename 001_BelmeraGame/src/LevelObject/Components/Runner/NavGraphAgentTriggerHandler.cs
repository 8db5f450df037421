/*
 * Counts, for a trigger, each time a level object's NavGraphAgent can reach one of the points
 * tagged by the trigger. The tagged points are collected once in the constructor. Start subscribes
 * to NavGraphEvent and checks right away, each graph event checks again, and Stop unsubscribes.
 */
using System.Linq;
using Belmera.Common.Triggers;
using Belmera.Game.NavGraph;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Runner
{
    public class NavGraphAgentTriggerHandler : TriggerWithLevelObjectHandler<
        NavGraphEvent,
        NavGraphEventType,
        Game.NavGraph.NavGraph>
    {
        private NavGraphAgent _navGraphAgent;
        private NavGraphPoint[] _navGraphPoints;

        /// <summary>
        /// Without a target level object there is no agent and no points, so checks never count.
        /// </summary>
        public NavGraphAgentTriggerHandler(int neededCount, NavGraphEventType eventType,
            Trigger<NavGraphEvent, NavGraphEventType, Game.NavGraph.NavGraph> trigger) : base(neededCount, eventType,
            trigger)
        {
            NeededCount = neededCount;
            EventType = eventType;
            Trigger = trigger;
            _navGraphPoints = new NavGraphPoint[0];
        }

        public NavGraphAgentTriggerHandler(int neededCount, NavGraphEventType eventType,
            Trigger<NavGraphEvent, NavGraphEventType, Game.NavGraph.NavGraph> trigger,
            LevelObject targetLevelObject) : base(neededCount, eventType, trigger, targetLevelObject)
        {
            NeededCount = neededCount;
            EventType = eventType;
            Trigger = trigger;
            TargetLevelObject = targetLevelObject;
            _navGraphAgent = targetLevelObject.GetComponent<NavGraphAgent>();
            // The trigger must be a NavGraphAgentTrigger. Tagged objects without a NavGraphPoint
            // become null entries, which CheckPath skips. Points tagged later are not picked up.
            _navGraphPoints = GameObject.FindGameObjectsWithTag((trigger as NavGraphAgentTrigger).TargetPointTag)
                .Select(go => go.GetComponent<NavGraphPoint>()).ToArray();
        }

        public override void Start()
        {
            SceneSingleton<Belmera.Common.Events.EventManager>.Instance.AddEventListener<NavGraphEvent>(OnEvent);

            CheckPath();
        }

        public override void Stop()
        {
            SceneSingleton<Belmera.Common.Events.EventManager>.Instance?.RemoveEventListener<NavGraphEvent>(OnEvent);
        }

        protected override void OnEvent(NavGraphEvent triggerEvent)
        {
            CheckPath();
        }

        /// <summary>
        /// A path length below float.MaxValue means the agent can reach the point. The first
        /// reachable point raises the count by one and ends the check, so each check adds at most
        /// one.
        /// </summary>
        private void CheckPath()
        {
            foreach (var navGraphPoint in _navGraphPoints)
            {
                if (navGraphPoint == null)
                    continue;

                var pathLength = SceneSingleton<Game.NavGraph.NavGraph>.Instance.GetPath(_navGraphAgent,
                    navGraphPoint.AffectedEdges);
                if (pathLength < float.MaxValue)
                {
                    IncreaseCount();
                    return;
                }
            }
        }
    }
}
