using Belmera.Common.Events;

namespace Belmera.Game.Bonuses
{
	/// <summary>
	/// Event naming a bonus and whether it was activated or deactivated.
	/// </summary>
	public class BonusEvent : BaseEvent<BonusEventType, Bonus>
	{
		public BonusEvent(BonusEventType eventSubtype, Bonus target)
		{
			EventSubtype = eventSubtype;
			Target = target;
		}
	}
}
