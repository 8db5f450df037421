/*
 * Area component that, once activation completes, appends its state's additional task costs to
 * every TaskCostModifierComponent in its affected list, then dispatches Modified. On deactivation
 * it clears those components' cost lists entirely.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Common.Areas;
using Belmera.Game.LevelObject.Components.TaskCostModifier;
using Belmera.Utils.Singleton;

namespace Belmera.Game.LevelObject.Components.TaskCostModifierArea
{
    public class TaskCostModifierAreaComponent :
        AbstractAreaComponent<TaskCostModifierAreaComponentState, TaskCostModifierComponent>
    {
        protected override void OnActivationComplete()
        {
            base.OnActivationComplete();

            foreach (var component in AffectedComponents)
            {
                component.Modify(CurrentState.AdditionalCosts);
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(
                new TaskCostModifierAreaComponentEvent(TaskCostModifierAreaComponentEventType.Modified, this));
        }

        protected override void DeactivateCurrentState()
        {
            base.DeactivateCurrentState();

            // Clear removes all costs on each component, not just the ones this area added.
            foreach (var component in AffectedComponents)
            {
                component.Clear();
            }
        }
    }
}
