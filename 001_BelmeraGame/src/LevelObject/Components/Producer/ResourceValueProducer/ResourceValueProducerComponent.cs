/*
 * Adds resource amounts to the level each time a production cycle completes. Each cycle applies
 * every ResourceValue of the current state through the level's ModifyResourceCount, then
 * dispatches a Produced event. The base loop repeats this until deactivation, or stops after one
 * cycle for OneTimeProducing. ResourceValueProducerSpeedBonus values are multiplied into the cycle
 * speed on activation and whenever a matching bonus event arrives.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Game.Level;
using Belmera.Game.LevelObject.Components.StatesMachine;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer.ResourceValueProducer
{
    [DisallowMultipleComponent]
    public class ResourceValueProducerComponent : BaseProducerComponent<ResourceValueProducerComponentState>
    {
        /// <summary>
        /// Null when no state is current.
        /// </summary>
        public List<ResourceValue> ResourceValues => CurrentState?.ResourceValues;

        

        /// <summary>
        /// Sets the same list on every matching state; the list is shared, not copied.
        /// </summary>
        public void SetResourceForState(string stateName, List<ResourceValue> resourceValue)
        {
            foreach (var state in ComponentStates)
            {
                if (state.IsLevelObjectStateAffected(stateName))
                {
                    state.ResourceValues = resourceValue;
                }
            }
        }

        /// <summary>
        /// Gives the first entry's resource from the first matching state, or null if none matches.
        /// A matching state with an empty list throws.
        /// </summary>
        public Resource GetResourceFotState(string nameState)
        {
            foreach (var state in ComponentStates)
            {
                if (state.IsLevelObjectStateAffected(nameState))
                {
                    return state.ResourceValues[0].Resource;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the last entry of the current state's list. Requires a current state and a
        /// non-empty list.
        /// </summary>
        public ResourceValue GetResourceCurrentState()
        {
            return CurrentState.ResourceValues[CurrentState.ResourceValues.Count - 1];
        }
        

        protected override void ActivateCurrentState()
        {
            base.ActivateCurrentState();
            
            SceneSingleton<EventManager>.Instance.AddEventListener<Bonuses.BonusEvent>(OnBonusEvent);
            // Called after the base, which may already have started the loop. The first tick comes
            // 0.1 s later.
            RefreshResultSpeedBonus();
        }
        

        protected override void DeactivateCurrentState()
        {
            base.DeactivateCurrentState();
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<Bonuses.BonusEvent>(OnBonusEvent);
            
        }

        private void OnBonusEvent(Bonuses.BonusEvent bonusEvent)
        {
            if (!(bonusEvent.Target is ResourceValueProducerSpeedBonus))
                return;

            var speedBonus = (ResourceValueProducerSpeedBonus) bonusEvent.Target;
            if (speedBonus == null || !speedBonus.IsLevelObjectAffected(LevelObject))
                return;

            RefreshResultSpeedBonus();
        }

        /// <summary>
        /// Starts at 1 and multiplies in every affecting bonus; bonuses of 1.25 and 0.8 give 1.0,
        /// leaving the cycle length unchanged. Without a level it stays 1.
        /// </summary>
        protected override void RefreshResultSpeedBonus()
        {
            SpeedModifier = 1.0f;
            if (SceneSingleton<Level.Level>.Instance == null)
                return;

            var speedBonuses =
                SceneSingleton<Level.Level>.Instance.GetBonuses<ResourceValueProducerSpeedBonus>();
            foreach (var speedBonus in speedBonuses)
            {
                if (speedBonus.IsLevelObjectAffected(LevelObject))
                {
                    SpeedModifier *= speedBonus.SpeedModifier;
                }
            }
            base.RefreshResultSpeedBonus();
        }

        /// <summary>
        /// No progress events are sent for resource producers.
        /// </summary>
        protected override void DispatchUpdateEvent()
        {
        }

        protected override void Produce()
        {
            foreach (var resourceValue in CurrentState.ResourceValues)
            {
                SceneSingleton<Level.Level>.Instance.ModifyResourceCount(resourceValue);
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(
                new ResourceValueProducerComponentEvent(
                    ResourceValueProducerComponentEventType.Produced,
                    this));
        }
    }
}
