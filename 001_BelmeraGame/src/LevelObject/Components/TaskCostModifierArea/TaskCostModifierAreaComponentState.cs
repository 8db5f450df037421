/*
 * Area state adding a list of task costs, which the area passes as the same list to each affected
 * component.
 */
using System.Collections.Generic;
using Belmera.Game.LevelObject.Components.Common.Areas;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.TaskCostModifierArea
{
    [System.Serializable]
    public class TaskCostModifierAreaComponentState : AbstractAreaComponentState
    {
        [SerializeField] private List<TaskCost> _additionalCosts;

        public List<TaskCost> AdditionalCosts => _additionalCosts;
    }
}
