/*
 * Event sent by a task cost modifier area, such as Modified after its costs reach the affected
 * components, with the area as its target.
 */
using Belmera.Common.Events;

namespace Belmera.Game.LevelObject.Components.TaskCostModifierArea
{
    public class TaskCostModifierAreaComponentEvent :
        BaseEvent<TaskCostModifierAreaComponentEventType, TaskCostModifierAreaComponent>
    {
        public TaskCostModifierAreaComponentEvent(TaskCostModifierAreaComponentEventType eventSubtype,
            TaskCostModifierAreaComponent target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
