/*
 * Serializable pair of a resource asset and a float amount; the resource is fixed once set, but
 * the amount can change.
 */
using System;
using UnityEngine;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// An amount of a resource.
    /// </summary>
    [Serializable]
    public class ResourceValue
    {
        [SerializeField] private Resource _resource;
        [SerializeField] private float _count;

        public ResourceValue(Resource resource, float count)
        {
            _resource = resource;
            _count = count;
        }

        public Resource Resource => _resource;

        /// <summary>
        /// No bounds check: any float, including a negative one, is stored.
        /// </summary>
        public float Count
        {
            get => _count;
            set => _count = value;
        }
    }
}
