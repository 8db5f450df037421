using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// State names of a level object, picked in the inspector.
    /// </summary>
    [Serializable]
    public class LevelObjectStatesList
    {
        [SerializeField] private List<string> _stateNames = new List<string>();

        public bool Contains(string stateName)
        {
            return _stateNames.Contains(stateName);
        }
    }
}
