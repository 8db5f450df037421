using UnityEngine;

namespace Belmera.Game.Bonuses.LevelObjectBonuses.Speed
{
	/// <summary>
	/// While active, multiplies the speed of the object producers it covers.
	/// </summary>
	public class ObjectProducerSpeedBonus : LevelObjectBonus
	{
		[SerializeField] private float _speedModifier;

		public float SpeedModifier => _speedModifier;
	}
}
