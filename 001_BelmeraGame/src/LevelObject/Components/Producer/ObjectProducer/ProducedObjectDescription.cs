/*
 * One entry to spawn per cycle: a prefab, plus the state name the spawned level object is set to,
 * picked from that prefab's states.
 */
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    [System.Serializable]
    public class ProducedObjectDescription
    {
        [SerializeField] private GameObject _producedObject;
        [SerializeField, StatesListSelector(nameof(_producedObject))]
        private string _levelObjectStateName;

        public GameObject ProducedObject => _producedObject;
        public string LevelObjectStateName => _levelObjectStateName;
    }
}
