namespace Belmera.Game.NavGraph
{
    /// <summary>
    /// Link between two points of the navigation graph; it can be walked both ways.
    /// </summary>
    public class NavGraphEdge
    {
        public NavGraphEdge(NavGraphPoint first, NavGraphPoint second)
        {
            First = first;
            Second = second;
        }

        public NavGraphPoint First { get; }
        public NavGraphPoint Second { get; }
    }
}
