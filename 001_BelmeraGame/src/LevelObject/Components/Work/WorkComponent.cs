using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Work
{
    /// <summary>
    /// Work on or by a level object. On an object that is worked on it holds the task ordered on it;
    /// a worker has a worker resource, which the task manager matches against the tasks' worker
    /// costs, and holds the task it does.
    /// </summary>
    public class WorkComponent : MonoBehaviour
    {
        /// <summary>
        /// The kind of worker this object is; empty on objects that are only worked on.
        /// </summary>
        [SerializeField] private WorkerResource _workerResource;
        /// <summary>
        /// State a worker is in while it works at a target; empty leaves the state alone.
        /// </summary>
        [SerializeField] private string _workStateName;
        /// <summary>
        /// State a worker goes back to when its task is complete or cancelled; empty leaves the
        /// state alone.
        /// </summary>
        [SerializeField] private string _idleStateName;

        public WorkerResource WorkerResource => _workerResource;
        public string WorkStateName => _workStateName;
        public string IdleStateName => _idleStateName;

        /// <summary>
        /// The task being done on or by this object; null when there is none.
        /// </summary>
        public TaskInQueue CurrentTask { get; set; }

        /// <summary>
        /// A worker counts as one of its kind on the level, which is what a task's worker cost asks
        /// for.
        /// </summary>
        private void Start()
        {
            if (_workerResource != null)
            {
                SceneSingleton<Level.Level>.Instance.ModifyResourceCount(_workerResource, 1);
            }
        }
    }
}
