using System.Collections.Generic;
using Belmera.Game.NavGraph;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Runner
{
    /// <summary>
    /// Moves its level object at its speed along the navigation graph, point by point, to the point
    /// nearest a destination. It stands still while the level is paused.
    /// </summary>
    public class RunnerComponent : MonoBehaviour
    {
        /// <summary>
        /// World units per second.
        /// </summary>
        [SerializeField] private float _speed;

        /// <summary>
        /// Points still to be reached, the next one first.
        /// </summary>
        private List<NavGraphPoint> _path = new List<NavGraphPoint>();

        public bool IsRunning => _path.Count > 0;

        public void SetSpeed(float speed)
        {
            _speed = speed;
        }

        /// <summary>
        /// With no path to the destination the runner stays where it is.
        /// </summary>
        public void RunTo(Vector3 destination)
        {
            _path.Clear();
            SceneSingleton<Game.NavGraph.NavGraph>.Instance?.GetPath(transform.position, destination, _path);
        }

        public void Stop()
        {
            _path.Clear();
        }

        /// <summary>
        /// The object keeps its own depth; only x and y follow the points.
        /// </summary>
        private void Update()
        {
            if (_path.Count == 0)
            {
                return;
            }

            var pointPosition = _path[0].transform.position;
            var target = new Vector3(pointPosition.x, pointPosition.y, transform.position.z);
            var distance = Vector3.Distance(transform.position, target);
            var step = _speed * Time.deltaTime;

            if (distance <= step)
            {
                transform.position = target;
                _path.RemoveAt(0);
            }
            else
            {
                transform.position += (target - transform.position) / distance * step;
            }
        }
    }
}
