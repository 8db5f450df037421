using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.StatesMachine
{
    /// <summary>
    /// One component state: its type and the LevelObject states it applies to.
    /// </summary>
    [Serializable]
    public class BaseComponentState<TStateType>
        where TStateType : struct, IConvertible
    {
        [SerializeField] private TStateType _stateType;
        [SerializeField] private List<string> _levelObjectStateNames = new List<string>();

        public TStateType StateType => _stateType;

        public bool IsLevelObjectStateAffected(string levelObjectStateName)
        {
            return _levelObjectStateNames.Contains(levelObjectStateName);
        }
    }
}
