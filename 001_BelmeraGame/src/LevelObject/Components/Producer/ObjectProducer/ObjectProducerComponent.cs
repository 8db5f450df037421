/*
 * Spawns prefab copies for a level object when a production cycle finishes, and tracks them until
 * they are disabled. On activation it subscribes to bonus and level object events, clears the
 * tracked set, and picks the nearest point carrying the state's NearestPointTag as the spawn spot.
 * It then refreshes the speed multiplier from the level's bonuses. Produce instantiates every
 * described object and stops the cycle. Depending on the state type, it then restarts at once or
 * waits until all spawned objects report Disabled. Start, progress and spawn moments are announced
 * through ObjectProducerEvent.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Game.Level;
using Belmera.Game.LevelObject.Components.StatedGameObjects;
using Belmera.Game.LevelObject.Components.StatesMachine;
using Belmera.Game.NavGraph;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    [DisallowMultipleComponent]
    public class ObjectProducerComponent : BaseProducerComponent<ObjectProducerComponentState>
    {
        /// <summary>
        /// Objects spawned in the current cycle. OnLevelObjectEvent removes them as they are
        /// disabled, and an empty set restarts production.
        /// </summary>
        private HashSet<GameObject> _producedObjects;
        
        private NavGraphPoint _basePosition;
        private NavGraphPoint _outPosition;
        /// <summary>
        /// Null until the current state's tagged point is found; when null, spawn spots come from
        /// the state's Positions.
        /// </summary>
        public NavGraphPoint OutPosition => _outPosition;
        /// <summary>
        /// Returns null when there is no current state.
        /// </summary>
        public IEnumerable<ProducedObjectDescription> ObjectsToBeProduced()
        {
            return CurrentState?.Objects;
        }

        /// <summary>
        /// Replaces the object list of every state whose level object state matches stateName, not
        /// only the first.
        /// </summary>
        public void SetObjectsForState(string stateName, List<ProducedObjectDescription> objects)
        {
            foreach (var state in ComponentStates)
            {
                if (state.IsLevelObjectStateAffected(stateName))
                {
                    state.SetObjects(objects);
                }
            }
        }
        

        /// <summary>
        /// Returns the first prefab of the first matching state, or null when no state matches.
        /// </summary>
        public GameObject GetObjectsForState(string stateName)
        {
            foreach (var state in ComponentStates)
            {
                if (state.IsLevelObjectStateAffected(stateName))
                {
                    return state.GetGameObject();
                    
                }
            }
            return null;
        }

        /// <summary>
        /// Gives 0 when no state matches, which cannot be told apart from a matching state whose
        /// Time is 0.
        /// </summary>
        public float GetTimeObjectForState(string stateName)
        {
            float time = 0;
            foreach (var state in ComponentStates)
            {
                if (state.IsLevelObjectStateAffected(stateName))
                {
                    time = state.GetObjectTime();
                    break;
                }
            }
            return time;
        }

        /// <summary>
        /// Changes the cycle length of every matching state. A running cycle reads the new Time on
        /// its next tick.
        /// </summary>
        public void SetTimeObjectForState(string stateName, float time)
        {
            foreach (var state in ComponentStates)
            {
                if (state.IsLevelObjectStateAffected(stateName))
                {
                    state.Time = time;
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();

            _producedObjects = new HashSet<GameObject>();
            
            _outPosition = null;
        }

        protected override void ActivateCurrentState()
        {
            base.ActivateCurrentState();

            SceneSingleton<EventManager>.Instance.AddEventListener<Bonuses.BonusEvent>(OnBonusEvent);
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);

            

            // Objects spawned earlier are forgotten here, so disabling them later no longer
            // restarts this producer.
            _producedObjects.Clear();

            _outPosition = null;
            // Scans all objects with the tag and keeps the NavGraphPoint of the closest one. If
            // that closest object has no NavGraphPoint, _outPosition ends null and Positions are
            // used instead.
            if (!string.IsNullOrEmpty(CurrentState.NearestPointTag))
            {
                var nearestDistance = float.MaxValue;

                foreach (var point in GameObject.FindGameObjectsWithTag(CurrentState.NearestPointTag))
                {
                    var dist = Vector3.Distance(point.transform.position, transform.position);
                    if (dist < nearestDistance)
                    {
                        nearestDistance = dist;
                        _outPosition = point.GetComponent<NavGraphPoint>();
                    }

                }

            }

            // Takes the first tagged object that has a NavGraphPoint. With an empty tag,
            // _basePosition keeps its value from an earlier activation.
            if (!string.IsNullOrEmpty(CurrentState.BasePointTag))
            {
                foreach (var gameObject in GameObject.FindGameObjectsWithTag(CurrentState.BasePointTag))
                {
                    _basePosition = gameObject.GetComponent<NavGraphPoint>();
                    if (_basePosition != null)
                        break;
                }
            }

            // Runs after the base call, which may already have started the loop. The first tick
            // comes 0.1 s later, so the multiplier is set by then.
            RefreshResultSpeedBonus();

        }

        protected override void DeactivateCurrentState()
        {
            base.DeactivateCurrentState();

            SceneSingleton<EventManager>.Instance?.RemoveEventListener<Bonuses.BonusEvent>(OnBonusEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
            

        }

        /// <summary>
        /// Reacts only to ObjectProducerSpeedBonus events that affect this level object, then
        /// recomputes the multiplier from scratch.
        /// </summary>
        private void OnBonusEvent(Bonuses.BonusEvent bonusEvent)
        {
            if (!(bonusEvent.Target is ObjectProducerSpeedBonus))
            {
                Debug.Log("Первый ретерн " + !(bonusEvent.Target is ObjectProducerSpeedBonus));
                return;
            }

            var speedBonus = (ObjectProducerSpeedBonus) bonusEvent.Target;
            if (speedBonus == null || !speedBonus.IsLevelObjectAffected(LevelObject))
                return;

            RefreshResultSpeedBonus();
        }

        /// <summary>
        /// Starting from 1, multiplies in the SpeedModifier of every level bonus that affects this
        /// object; with no level it stays 1. Example: bonuses of 1.5 and 2 give 3, so a 6 s state
        /// finishes in 2 s.
        /// </summary>
        protected override void RefreshResultSpeedBonus()
        {
            SpeedModifier = 1.0f;
            if (SceneSingleton<Level.Level>.Instance == null)
                return;

            var speedBonuses =
                SceneSingleton<Level.Level>.Instance.GetBonuses<ObjectProducerSpeedBonus>();
            foreach (var speedBonus in speedBonuses)
            {
                if (speedBonus.IsLevelObjectAffected(LevelObject))
                {
                    Debug.Log("SpeedModifier " + SpeedModifier + "speedBonus.SpeedModifier " +speedBonus.SpeedModifier);
                    SpeedModifier *= speedBonus.SpeedModifier;

                }
            }

            base.RefreshResultSpeedBonus();
        }

        /// <summary>
        /// Announces StartProduce after the base has reset progress and started the loop, both for
        /// the first cycle and for every restart.
        /// </summary>
        protected override void StartProducing()
        {
            base.StartProducing();

            SceneSingleton<EventManager>.Instance.DispatchEvent(
                new ObjectProducerEvent(
                    ObjectProducerEventType.StartProduce,
                    this));
        }

        protected override void Produce()
        {
            int i = 0;
            // Spawn spots cycle through Positions: with three objects and two positions, they go
            // to 0, 1, 0. When no out position was found, Positions must not be empty.
            foreach (var desc in CurrentState.Objects)
            {
                // Created as a sibling of the producer; its world position is set below.
                GameObject go = Instantiate(desc.ProducedObject, transform.parent, false);

                // Moves the new object to the first place among its parent's children.
                go.transform.SetAsFirstSibling();
                
                go.transform.position = _outPosition == null
                    ? CurrentState.Positions[i].position
                    : _outPosition.transform.position;
                
                _producedObjects.Add(go);

                var product = go.GetComponent<LevelObject>();
                if (product != null)
                {
                    // Starts the spawned level object in the state chosen in its description.
                    product.CurrentStateName = desc.LevelObjectStateName;
                }

                i += 1;
                if (i >= CurrentState.Positions.Count)
                {
                    i = 0;
                }
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(
                new ObjectProducerEvent(
                    ObjectProducerEventType.Produced,
                    this));

            // Ends the cycle loop. Only ContinuousProducingWithoutWaitGathering restarts at once,
            // with an empty tracked set; other types wait for OnLevelObjectEvent.
            StopProducing();
            if (CurrentState?.StateType != BaseProducerComponentStateType.ContinuousProducingWithoutWaitGathering)
            {
                return;
            }
            _producedObjects.Clear();
            StartProducing();
        }

        protected override void DispatchUpdateEvent()
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(
                new ObjectProducerEvent(
                    ObjectProducerEventType.UpdateProgress,
                    this));
        }

        private void OnLevelObjectEvent(LevelObjectEvent levelObjectEvent)
        {
            // Counts only Disabled events for objects this producer spawned. Once the last one is
            // gone, any state type except OneTimeProducing begins a new cycle.
            if (levelObjectEvent.EventSubtype != LevelObjectEventType.Disabled
                || !_producedObjects.Contains(levelObjectEvent.Target.gameObject)) return;

            _producedObjects.Remove(levelObjectEvent.Target.gameObject);

            if (_producedObjects.Count == 0 && CurrentState != null &&
                CurrentState.StateType != BaseProducerComponentStateType.OneTimeProducing)
                StartProducing();
        }
    }
}
