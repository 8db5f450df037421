using System.Collections.Generic;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.NavGraph
{
    /// <summary>
    /// Point of the navigation graph, linked to its neighbours. Only active points are part of the
    /// graph, so switching a point off takes it and its links out.
    /// </summary>
    public class NavGraphPoint : MonoBehaviour
    {
        /// <summary>
        /// A link listed on either of its two points joins them both ways.
        /// </summary>
        [SerializeField] private List<NavGraphPoint> _neighbours = new List<NavGraphPoint>();

        public List<NavGraphPoint> Neighbours => _neighbours;

        /// <summary>
        /// The edges between this point and its active neighbours.
        /// </summary>
        public IEnumerable<NavGraphEdge> AffectedEdges => SceneSingleton<NavGraph>.Instance.GetEdges(this);

        private void OnEnable()
        {
            SceneSingleton<NavGraph>.Instance?.DispatchChanged();
        }

        private void OnDisable()
        {
            SceneSingleton<NavGraph>.Instance?.DispatchChanged();
        }
    }
}
