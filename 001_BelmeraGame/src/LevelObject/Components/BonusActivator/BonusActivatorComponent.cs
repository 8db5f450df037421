using System.Collections.Generic;
using Belmera.Game.Bonuses;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.BonusActivator
{
    /// <summary>
    /// Component of a level object holding the bonuses active on it.
    /// </summary>
    public class BonusActivatorComponent : MonoBehaviour
    {
        private LevelObject _levelObject;
        private List<Bonus> _activeBonuses;

        public LevelObject LevelObject => _levelObject;
        public List<Bonus> ActiveBonuses => _activeBonuses;

        private void Awake()
        {
            _levelObject = GetComponentInParent<LevelObject>();
            _activeBonuses = new List<Bonus>();
        }
    }
}
