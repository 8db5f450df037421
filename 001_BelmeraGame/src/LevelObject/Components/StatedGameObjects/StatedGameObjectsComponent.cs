/*
 * Shows the game objects listed in the current state while that state is active, and hides them
 * when it is deactivated. This lets one level object switch visible parts per state.
 */
using Belmera.Game.LevelObject.Components.StatesMachine;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.StatedGameObjects
{
    public class StatedGameObjectsComponent :
        BaseComponent<StatedGameObjectsComponentState, StatedGameObjectsComponentStateType>
    {
        protected override void ActivateCurrentState()
        {
            AddCurrentStatePoints();
        }

        protected override void OnActivationComplete()
        {
        }
            
        protected override void DeactivateCurrentState()
        {
            RemoveCurrentStatePoints();
        }
            
        private void AddCurrentStatePoints()
        {
            foreach (var point in CurrentState.GameObjects)
            {
                point.SetActive(true);
            }
        }
            
        /// <summary>
        /// Hides only the current state's objects; objects belonging to other states are left as
        /// they are.
        /// </summary>
        private void RemoveCurrentStatePoints()
        {
            foreach (var point in CurrentState.GameObjects)
            {
                point.SetActive(false);
            }
        }
    }
}
