/*
 * Bonus that applies to level objects. An object is affected when any entry matches it, so an
 * empty list affects none.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Game.LevelObject;
using UnityEngine;

namespace Belmera.Game.Bonuses.LevelObjectBonuses
{
	public abstract class LevelObjectBonus : Bonus
	{
		[SerializeField] private List<AffectedLevelObject> _affectedLevelObjects;

		public bool IsLevelObjectAffected(LevelObject.LevelObject levelObject)
		{
			return _affectedLevelObjects.Any(affectedLevelObject => affectedLevelObject.IsLevelObjectAffected(levelObject));
		}
	}
}
