using System;
using UnityEngine;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// What a resource looks like and costs in one restaurant.
    /// </summary>
    [Serializable]
    public class ResourceWorld
    {
        [SerializeField] private Sprite _sprites;
        [SerializeField] private int _resourceCost;

        public Sprite Sprites => _sprites;

        public int ResourceCost
        {
            get => _resourceCost;
            set => _resourceCost = value;
        }
    }
}
