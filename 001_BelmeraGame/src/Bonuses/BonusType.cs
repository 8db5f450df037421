namespace Belmera.Game.Bonuses
{
	/// <summary>
	/// Continuous bonuses end after their duration; Endless ones last until deactivated.
	/// </summary>
	public enum BonusType
	{
		Continuous,
		Endless
	}
}
