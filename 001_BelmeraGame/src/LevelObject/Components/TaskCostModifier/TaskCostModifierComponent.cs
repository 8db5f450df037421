/*
 * Collects extra task costs pushed in by area components for a level object at its position. Areas
 * call Modify to append costs and Clear to drop them, and deactivating the state empties the list
 * too.
 */
using System.Collections.Generic;
using Belmera.Game.LevelObject.Components.Common.Areas;
using Belmera.Game.LevelObject.Components.StatesMachine;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.TaskCostModifier
{
    public class TaskCostModifierComponent :
        BaseComponent<TaskCostModifierComponentState, TaskCostModifierComponentStateType>,
        IComponentAffectedByArea
    {
        private List<TaskCost> _additionalTaskCosts;

        public Vector3 AffectedPoint => transform.position;
        public List<TaskCost> AdditionalTaskCosts => _additionalTaskCosts;

        protected override void Awake()
        {
            base.Awake();

            _additionalTaskCosts = new List<TaskCost>();
        }

        protected override void ActivateCurrentState()
        {
        }

        protected override void OnActivationComplete()
        {
            
        }

        protected override void DeactivateCurrentState()
        {
            _additionalTaskCosts.Clear();
        }

        /// <summary>
        /// Ignored without a current state. Costs are appended, so calling it twice with the same
        /// costs holds them twice.
        /// </summary>
        public void Modify(IEnumerable<TaskCost> additionalTaskCosts)
        {
            if (CurrentState == null)
                return;

            _additionalTaskCosts.AddRange(additionalTaskCosts);
        }

        /// <summary>
        /// Clears every entry, including costs added by other areas.
        /// </summary>
        public void Clear()
        {
            _additionalTaskCosts.Clear();
        }
    }
}
