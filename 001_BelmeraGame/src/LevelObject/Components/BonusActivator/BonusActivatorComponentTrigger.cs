/*
 * Trigger asset for bonus activator events. It requires the component's current number of active
 * bonuses to pass a configured comparison in addition to the base level-object checks.
 */
using Belmera.Common.Triggers;
using Belmera.Utils;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.BonusActivator
{
	[CreateAssetMenu(menuName = "Belmera/Trigger/Bonus activator trigger", fileName = "BonusActivatorTrigger")]
	public class BonusActivatorComponentTrigger : TriggerWithLevelObject<BonusActivatorComponentEvent, BonusActivatorComponentEventType, BonusActivatorComponent>
	{
		[SerializeField] private ValueComparer _activeBonusesCountValue;
		
		public override bool EventFitsConditions(BonusActivatorComponentEvent triggerEvent,
			TriggerHandler<BonusActivatorComponentEvent, BonusActivatorComponentEventType, BonusActivatorComponent> triggerHandler)
		{
			// The count check runs first, so the base conditions are evaluated only when it
			// passes.
			return _activeBonusesCountValue.IsValidValue(triggerEvent.Target.ActiveBonuses.Count) && base.EventFitsConditions(triggerEvent, triggerHandler);
		}

		protected override LevelObject GetEventLevelObject(BonusActivatorComponentEvent triggerEvent)
		{
			// The event's level object is the one that owns the component that raised it.
			return triggerEvent.Target.LevelObject;
		}
	}
}
