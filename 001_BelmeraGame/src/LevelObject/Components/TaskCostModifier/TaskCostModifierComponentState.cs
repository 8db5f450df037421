/*
 * State with no settings of its own; it only binds the component's state type to the base state
 * machine.
 */
using Belmera.Game.LevelObject.Components.StatesMachine;
using UnityEngine.Serialization;

namespace Belmera.Game.LevelObject.Components.TaskCostModifier
{
    [System.Serializable]
    public class TaskCostModifierComponentState : BaseComponentState<TaskCostModifierComponentStateType>
    {
        
    }
}
