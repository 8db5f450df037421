/*
 * Serializable description of one level object a bonus affects. It is matched by tag collection
 * and current state name rather than by instance.
 */
using System;
using Belmera.Game.LevelObject;
using UnityEngine;

namespace Belmera.Game.Bonuses.LevelObjectBonuses
{
	[Serializable]
	public class AffectedLevelObject
	{
		[SerializeField] private GameObject _targetGameObject;
		[SerializeField, StatesListSelector(nameof(_targetGameObject))] private LevelObjectStatesList _levelObjectStatesList;

		private LevelObject.LevelObject _targetLevelObject;
		
		public bool IsLevelObjectAffected(LevelObject.LevelObject levelObject)
		{
			// The LevelObject component is looked up on first use and cached, so _targetGameObject
			// must carry one.
			if (_targetLevelObject == null)
			{
				_targetLevelObject = _targetGameObject.GetComponent<LevelObject.LevelObject>();
			}

			return levelObject.TagCollection.Equals(_targetLevelObject.TagCollection) && _levelObjectStatesList.Contains(levelObject.CurrentStateName);
		}
	}
}
