using Belmera.Common.Events;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// Event naming an ordered task and the step of its life it has reached.
    /// </summary>
    public class TaskInQueueEvent : BaseEvent<TaskManagerEventType, TaskInQueue>
    {
        public TaskInQueueEvent(TaskManagerEventType eventSubtype, TaskInQueue target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
