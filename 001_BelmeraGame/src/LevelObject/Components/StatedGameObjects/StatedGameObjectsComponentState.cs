/*
 * State holding the game objects that StatedGameObjectsComponent activates while this state is
 * current and deactivates when it ends.
 */
using System.Collections.Generic;
using Belmera.Game.LevelObject.Components.StatesMachine;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.StatedGameObjects
{
    [System.Serializable]
    public class StatedGameObjectsComponentState : BaseComponentState<StatedGameObjectsComponentStateType>
    {
        [SerializeField] private GameObject[] _gameObjects;
        public IEnumerable<GameObject> GameObjects => _gameObjects;
    }
}
