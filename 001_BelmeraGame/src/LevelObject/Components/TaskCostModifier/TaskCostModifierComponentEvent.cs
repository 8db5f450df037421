/*
 * Event announcing a task cost modifier component's notice, carrying the event subtype and the
 * component as its target.
 */
using Belmera.Common.Events;

namespace Belmera.Game.LevelObject.Components.TaskCostModifier
{
    public class TaskCostModifierComponentEvent :
        BaseEvent<TaskCostModifierComponentEventType, TaskCostModifierComponent>
    {
        public TaskCostModifierComponentEvent(TaskCostModifierComponentEventType eventSubtype,
            TaskCostModifierComponent target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
