using UnityEngine;

namespace Belmera.Game.Bonuses.LevelObjectBonuses.Speed
{
	/// <summary>
	/// While active, multiplies the speed of the resource value producers it covers.
	/// </summary>
	public class ResourceValueProducerSpeedBonus : LevelObjectBonus
	{
		[SerializeField] private float _speedModifier;

		public float SpeedModifier => _speedModifier;
	}
}
