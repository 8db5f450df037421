/*
 * Subtypes of BonusEvent: whether a bonus was activated or deactivated.
 */
namespace Belmera.Game.Bonuses
{
	public enum BonusEventType
	{
		Activated,
		Deactivated
	}
}
