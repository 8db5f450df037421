using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// Queue of the tasks ordered on level objects. Each frame the waiting tasks, in order, go to free
    /// workers; a worker runs to the target, works there for the task's duration, then the costs are
    /// charged and the target enters the task's state. Nothing moves on while the level is paused.
    /// </summary>
    public class TaskManager : SceneSingleton<TaskManager>
    {
        /// <summary>
        /// Tasks waiting for a worker or being done, in the order they were added.
        /// </summary>
        private List<TaskInQueue> _tasks;

        private static bool IsPaused =>
            SceneSingleton<Level.Level>.Instance != null && SceneSingleton<Level.Level>.Instance.Paused;

        protected override void Init()
        {
            _tasks = new List<TaskInQueue>();
        }

        /// <summary>
        /// The task is done on the object that ordered it, and becomes that object's current task.
        /// </summary>
        public void AddTask(LevelObject.LevelObject initiator, Task task)
        {
            var taskInQueue = new TaskInQueue(task, initiator, initiator);
            _tasks.Add(taskInQueue);

            var work = initiator.GetComponent<WorkComponent>();
            if (work != null)
            {
                work.CurrentTask = taskInQueue;
            }
        }

        /// <summary>
        /// Nothing of the task takes effect. Cancelling a task that is no longer queued does nothing,
        /// so listeners may cancel it again while the cancellation is dispatched. A task a worker had
        /// taken ends, as a complete one does, with TaskCompleted, so whoever handed it out goes on.
        /// </summary>
        public void CancelTask(TaskInQueue taskInQueue)
        {
            if (!_tasks.Remove(taskInQueue))
            {
                return;
            }

            Dispatch(TaskManagerEventType.Removing, taskInQueue);
            Release(taskInQueue);
            Dispatch(TaskManagerEventType.CancelTask, taskInQueue);
            if (taskInQueue.Workers.Count > 0)
            {
                Dispatch(TaskManagerEventType.TaskCompleted, taskInQueue);
            }
        }

        /// <summary>
        /// A copy, so callers can cancel the tasks while going through it.
        /// </summary>
        public List<TaskInQueue> GetTaskList()
        {
            return new List<TaskInQueue>(_tasks);
        }

        private void Update()
        {
            if (IsPaused)
            {
                return;
            }

            foreach (var taskInQueue in _tasks.ToArray())
            {
                // A listener of an earlier hand-over may have cancelled this one.
                if (taskInQueue.Workers.Count > 0 || !_tasks.Contains(taskInQueue))
                {
                    continue;
                }

                var worker = FindFreeWorker(taskInQueue.Task);
                if (worker != null)
                {
                    Dequeue(taskInQueue, worker);
                }
            }
        }

        /// <summary>
        /// A worker is an object whose WorkComponent has a worker resource; it is free while it has
        /// no current task.
        /// </summary>
        private static WorkComponent FindFreeWorker(Task task)
        {
            var workerResources = task.TaskCostsNew.Select(cost => cost.Resource).OfType<WorkerResource>().ToList();

            return FindObjectsOfType<WorkComponent>().FirstOrDefault(work =>
                work.WorkerResource != null
                && work.CurrentTask == null
                && (workerResources.Count == 0 || workerResources.Contains(work.WorkerResource)));
        }

        private void Dequeue(TaskInQueue taskInQueue, WorkComponent worker)
        {
            taskInQueue.Workers.Add(worker.GetComponent<LevelObject.LevelObject>());
            worker.CurrentTask = taskInQueue;

            Dispatch(TaskManagerEventType.Dequeue, taskInQueue);
            SceneSingleton<EventManager>.Instance.DispatchEvent(
                new LevelObjectEvent(LevelObjectEventType.CurrentObject, taskInQueue.Target));

            StartCoroutine(Work(taskInQueue, worker));
        }

        /// <summary>
        /// Ends quietly as soon as the task is no longer queued, i.e. was cancelled.
        /// </summary>
        private IEnumerator Work(TaskInQueue taskInQueue, WorkComponent worker)
        {
            var runner = worker.GetComponent<RunnerComponent>();
            if (runner != null)
            {
                runner.RunTo(taskInQueue.Target.transform.position);
                yield return new WaitWhile(() => runner.IsRunning);
            }

            if (!_tasks.Contains(taskInQueue))
            {
                yield break;
            }

            if (!string.IsNullOrEmpty(worker.WorkStateName))
            {
                taskInQueue.Workers[0].CurrentStateName = worker.WorkStateName;
            }

            Dispatch(TaskManagerEventType.StartTask, taskInQueue);

            yield return new WaitForSeconds(taskInQueue.Task.Duration);

            if (!_tasks.Contains(taskInQueue))
            {
                yield break;
            }

            Complete(taskInQueue);
        }

        private void Complete(TaskInQueue taskInQueue)
        {
            _tasks.Remove(taskInQueue);

            Dispatch(TaskManagerEventType.Executing, taskInQueue);

            foreach (var cost in taskInQueue.Task.GetCosts(taskInQueue.Initiator).ToList())
            {
                // Worker resource can't be charged, and a zero cost moves nothing.
                if (cost.Resource is WorkerResource || cost.ResourceCount == 0)
                {
                    continue;
                }

                SceneSingleton<Level.Level>.Instance.ModifyResourceCount(cost.Resource, -cost.ResourceCount);
            }

            Dispatch(TaskManagerEventType.Added, taskInQueue);

            if (!string.IsNullOrEmpty(taskInQueue.Task.TargetStateName))
            {
                taskInQueue.Target.CurrentStateName = taskInQueue.Task.TargetStateName;
            }

            Dispatch(TaskManagerEventType.CheckKitchenTask, taskInQueue);
            Release(taskInQueue);
            Dispatch(TaskManagerEventType.CompleteTask, taskInQueue);
            Dispatch(TaskManagerEventType.TaskCompleted, taskInQueue);
        }

        /// <summary>
        /// Clears the task from its target and workers; the workers stop and go back to their idle
        /// state.
        /// </summary>
        private static void Release(TaskInQueue taskInQueue)
        {
            var targetWork = taskInQueue.Target.GetComponent<WorkComponent>();
            if (targetWork != null && targetWork.CurrentTask == taskInQueue)
            {
                targetWork.CurrentTask = null;
            }

            foreach (var workerLevelObject in taskInQueue.Workers)
            {
                var worker = workerLevelObject.GetComponent<WorkComponent>();
                if (worker.CurrentTask != taskInQueue)
                {
                    continue;
                }

                worker.CurrentTask = null;

                var runner = workerLevelObject.GetComponent<RunnerComponent>();
                if (runner != null)
                {
                    runner.Stop();
                }

                if (!string.IsNullOrEmpty(worker.IdleStateName))
                {
                    workerLevelObject.CurrentStateName = worker.IdleStateName;
                }
            }
        }

        private static void Dispatch(TaskManagerEventType eventType, TaskInQueue taskInQueue)
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(new TaskInQueueEvent(eventType, taskInQueue));
        }
    }
}
