using System.Collections.Generic;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// One ordered task: the Task, the Target it is done on, the Initiator whose click ordered it and
    /// the Workers doing it (empty while it waits for a worker).
    /// </summary>
    public class TaskInQueue
    {
        public TaskInQueue(Task task, LevelObject.LevelObject target, LevelObject.LevelObject initiator)
        {
            Task = task;
            Target = target;
            Initiator = initiator;
            Workers = new List<LevelObject.LevelObject>();
        }

        public Task Task { get; }
        public LevelObject.LevelObject Target { get; }
        public LevelObject.LevelObject Initiator { get; }
        public List<LevelObject.LevelObject> Workers { get; }
    }
}
