using System;
using System.Linq;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// An amount of a resource a task or bonus takes from the level; a negative amount gives it.
    /// </summary>
    [Serializable]
    public class TaskCost
    {
        [SerializeField] private Resource _resource;
        [SerializeField] private float _resourceCount;

        public TaskCost(Resource resource, float resourceCount)
        {
            _resource = resource;
            _resourceCount = resourceCount;
        }

        public Resource Resource => _resource;
        public float ResourceCount => _resourceCount;

        /// <summary>
        /// A positive cost is available while the level holds at least that much of the resource;
        /// any other cost always is.
        /// </summary>
        public bool IsAvailable()
        {
            if (_resourceCount <= 0)
            {
                return true;
            }

            var resourceValue = SceneSingleton<Level.Level>.Instance.OnLevelResources
                .FirstOrDefault(value => value.Resource == _resource);

            return resourceValue != null && resourceValue.Count >= _resourceCount;
        }
    }
}
