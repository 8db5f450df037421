using System.Collections.Generic;
using System.Linq;
using Belmera.Game.LevelObject.Components.TaskCostModifier;
using UnityEngine;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// Work a click on a level object orders: a worker walks to the object, works there for
    /// Duration seconds, then the costs are charged and the object enters TargetStateName. The
    /// worker is the one named by a WorkerResource cost; a task without one is taken by any worker.
    /// </summary>
    [CreateAssetMenu(menuName = "Belmera/Task", fileName = "Task")]
    public class Task : ScriptableObject
    {
        /// <summary>
        /// Changed at runtime by the game, which fills and clears the costs of shared task assets.
        /// </summary>
        [SerializeField] private List<TaskCost> _taskCostsNew = new List<TaskCost>();
        [SerializeField] private float _duration;
        /// <summary>
        /// State the target enters when the task is done; empty leaves the state alone.
        /// </summary>
        [SerializeField] private string _targetStateName;

        public List<TaskCost> TaskCostsNew => _taskCostsNew;
        public float Duration => _duration;
        public string TargetStateName => _targetStateName;

        public bool IsTaskAvailable(LevelObject.LevelObject initiator)
        {
            return GetCosts(initiator).All(cost => cost.IsAvailable());
        }

        /// <summary>
        /// The task's costs plus those that areas have added to the object's task cost modifier.
        /// </summary>
        public IEnumerable<TaskCost> GetCosts(LevelObject.LevelObject levelObject)
        {
            var modifier = levelObject.GetComponent<TaskCostModifierComponent>();

            return modifier == null ? _taskCostsNew : _taskCostsNew.Concat(modifier.AdditionalTaskCosts);
        }
    }
}
