using UnityEngine;

namespace Belmera.Game.NavGraph
{
    /// <summary>
    /// Marks a level object that walks the navigation graph; its paths begin at the point nearest to
    /// it.
    /// </summary>
    public class NavGraphAgent : MonoBehaviour
    {
    }
}
