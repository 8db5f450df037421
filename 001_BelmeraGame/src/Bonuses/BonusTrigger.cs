/*
 * Trigger asset for bonus events. It builds a BonusTriggerHandler from its needed count and event
 * type, and accepts only events whose bonus passes ContainsBonus.
 */
using System.Collections.Generic;
using Belmera.Common.Triggers;
using UnityEngine;
using UnityEngine.Assertions;

namespace Belmera.Game.Bonuses
{
	[CreateAssetMenu(menuName = "Belmera/Trigger/Bonus trigger", fileName = "BonusTrigger")]
	public class BonusTrigger : Trigger<BonusEvent, BonusEventType, Bonus>
	{
		[SerializeField] private List<Bonus> _possibleBonuses;
		
		public override ITriggerHandler GetHandler()
		{
			return new BonusTriggerHandler(NeededCount, EventType, this);
		}

		public override bool EventFitsConditions(BonusEvent triggerEvent, TriggerHandler<BonusEvent, BonusEventType, Bonus> triggerHandler)
		{
			return ContainsBonus(triggerEvent.Target);
		}

		public bool ContainsBonus(Bonus bonus)
		{
			// An empty list acts as a wildcard that matches any bonus.
			return _possibleBonuses.Count == 0 || _possibleBonuses.Contains(bonus);
		}
	}
}
