using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// Resource asset (ingredient, dish, money, ...) with its data for each restaurant.
    /// </summary>
    [CreateAssetMenu(menuName = "Belmera/Resource", fileName = "Resource")]
    public class Resource : ScriptableObject
    {
        /// <summary>
        /// One entry per restaurant, indexed by the restaurant's number.
        /// </summary>
        [SerializeField] private List<ResourceWorld> _worlds = new List<ResourceWorld>();

        public List<ResourceWorld> Worlds => _worlds;
    }
}
