/*
 * Resource producer state: the list of resource amounts applied to the level on each completed
 * cycle. It can be replaced at run time by assigning the list itself.
 */
using System.Collections.Generic;
using Belmera.Game.Resources;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer.ResourceValueProducer
{
    [System.Serializable]
    public class ResourceValueProducerComponentState : BaseProducerComponentState
    {
        [SerializeField] private List<ResourceValue> _resourceValues;

        public List<ResourceValue> ResourceValues
        {
            get
            {
                return _resourceValues;
            }
            set
            {
                _resourceValues = value;
            }
        }
    }
}
