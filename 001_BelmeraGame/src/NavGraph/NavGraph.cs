using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.NavGraph
{
    /// <summary>
    /// Navigation graph of the level: the active NavGraphPoints and their links. Paths are the
    /// shortest by distance (Dijkstra), from the point nearest the start to the point nearest the
    /// destination.
    /// </summary>
    public class NavGraph : SceneSingleton<NavGraph>
    {
        /// <summary>
        /// Length of the shortest path from the agent to the nearer end of any of the edges;
        /// float.MaxValue when none is reachable.
        /// </summary>
        public float GetPath(NavGraphAgent agent, IEnumerable<NavGraphEdge> targetEdges)
        {
            var links = GetLinks();
            var start = GetNearestPoint(links.Keys, agent.transform.position);
            if (start == null)
            {
                return float.MaxValue;
            }

            var distances = GetDistances(links, start, new Dictionary<NavGraphPoint, NavGraphPoint>());

            var length = float.MaxValue;
            foreach (var edge in targetEdges)
            {
                foreach (var point in new[] { edge.First, edge.Second })
                {
                    if (distances.TryGetValue(point, out var distance) && distance < length)
                    {
                        length = distance;
                    }
                }
            }

            return length;
        }

        /// <summary>
        /// Puts into the empty list path the points from the one nearest to from up to the one nearest
        /// to to; path stays empty when there is none.
        /// </summary>
        public void GetPath(Vector3 from, Vector3 to, List<NavGraphPoint> path)
        {
            var links = GetLinks();
            var start = GetNearestPoint(links.Keys, from);
            var end = GetNearestPoint(links.Keys, to);
            if (start == null)
            {
                return;
            }

            var previous = new Dictionary<NavGraphPoint, NavGraphPoint>();
            var distances = GetDistances(links, start, previous);
            if (!distances.ContainsKey(end))
            {
                return;
            }

            for (var point = end; point != start; point = previous[point])
            {
                path.Insert(0, point);
            }
            path.Insert(0, start);
        }

        public IEnumerable<NavGraphEdge> GetEdges(NavGraphPoint point)
        {
            return GetLinks().TryGetValue(point, out var neighbours)
                ? neighbours.Select(neighbour => new NavGraphEdge(point, neighbour))
                : Enumerable.Empty<NavGraphEdge>();
        }

        /// <summary>
        /// Called by points when they are switched on or off.
        /// </summary>
        public void DispatchChanged()
        {
            SceneSingleton<EventManager>.Instance?.DispatchEvent(new NavGraphEvent(NavGraphEventType.Changed, this));
        }

        /// <summary>
        /// Every active point with its active neighbours.
        /// </summary>
        private static Dictionary<NavGraphPoint, List<NavGraphPoint>> GetLinks()
        {
            var links = FindObjectsOfType<NavGraphPoint>().ToDictionary(point => point, point => new List<NavGraphPoint>());

            foreach (var point in links.Keys)
            {
                foreach (var neighbour in point.Neighbours)
                {
                    if (neighbour != null && neighbour != point && links.ContainsKey(neighbour)
                        && !links[point].Contains(neighbour))
                    {
                        links[point].Add(neighbour);
                        links[neighbour].Add(point);
                    }
                }
            }

            return links;
        }

        private static NavGraphPoint GetNearestPoint(IEnumerable<NavGraphPoint> points, Vector3 position)
        {
            return points.OrderBy(point => Vector3.Distance(point.transform.position, position)).FirstOrDefault();
        }

        /// <summary>
        /// Distances from start to every point it reaches; previous gets each point's predecessor on
        /// its shortest path.
        /// </summary>
        private static Dictionary<NavGraphPoint, float> GetDistances(
            Dictionary<NavGraphPoint, List<NavGraphPoint>> links,
            NavGraphPoint start,
            Dictionary<NavGraphPoint, NavGraphPoint> previous)
        {
            var distances = new Dictionary<NavGraphPoint, float> { { start, 0.0f } };
            var open = new List<NavGraphPoint> { start };
            var closed = new HashSet<NavGraphPoint>();

            while (open.Count > 0)
            {
                var point = open.OrderBy(openPoint => distances[openPoint]).First();
                open.Remove(point);
                closed.Add(point);

                foreach (var neighbour in links[point])
                {
                    if (closed.Contains(neighbour))
                    {
                        continue;
                    }

                    var distance = distances[point]
                                   + Vector3.Distance(point.transform.position, neighbour.transform.position);
                    if (distances.TryGetValue(neighbour, out var knownDistance) && knownDistance <= distance)
                    {
                        continue;
                    }

                    distances[neighbour] = distance;
                    previous[neighbour] = point;
                    if (!open.Contains(neighbour))
                    {
                        open.Add(neighbour);
                    }
                }
            }

            return distances;
        }
    }
}
