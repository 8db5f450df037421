namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// Steps of an ordered task, in the order they are dispatched.
    /// </summary>
    public enum TaskManagerEventType
    {
        /// <summary>
        /// A free worker took the task from the queue and sets off to the target.
        /// </summary>
        Dequeue,
        /// <summary>
        /// The worker reached the target and begins to work.
        /// </summary>
        StartTask,
        /// <summary>
        /// The work is done; the costs are charged right after.
        /// </summary>
        Executing,
        /// <summary>
        /// The costs have been charged.
        /// </summary>
        Added,
        /// <summary>
        /// The target has entered the task's state and checks what the task brought it.
        /// </summary>
        CheckKitchenTask,
        /// <summary>
        /// The task is complete and its worker free.
        /// </summary>
        CompleteTask,
        TaskEnded = CompleteTask,
        /// <summary>
        /// The task is being taken out unfinished.
        /// </summary>
        Removing,
        CancelTask,
        /// <summary>
        /// The worker is free again: its task is complete or was cancelled.
        /// </summary>
        TaskCompleted
    }
}
