/*
 * Generic trigger handler bound to bonus events; each constructor argument goes straight to the
 * base.
 */
using Belmera.Common.Triggers;

namespace Belmera.Game.Bonuses
{
	public class BonusTriggerHandler : TriggerHandler<BonusEvent, BonusEventType, Bonus>
	{
		public BonusTriggerHandler(int neededCount, BonusEventType eventType, BonusTrigger trigger)
			: base(neededCount, eventType, trigger)
		{
		}
	}
}
