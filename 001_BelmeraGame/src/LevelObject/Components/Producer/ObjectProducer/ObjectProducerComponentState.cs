/*
 * Holds one object producer state's settings: spawn transforms, the tags used to find the out and
 * base points, and the prefab descriptions spawned each cycle. Setters let these change at run
 * time. SetObjects and SetTransform store the given list or array itself rather than a copy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    [System.Serializable]
    public class ObjectProducerComponentState : BaseProducerComponentState
    {
        [SerializeField] private Transform[] _positions;
        [SerializeField] private string _nearestPointTag;
        [SerializeField] private string _basePointTag;
        
        [SerializeField] private List<ProducedObjectDescription> _objects;
        public IEnumerable<ProducedObjectDescription> Objects => _objects;
            

        public IReadOnlyList<Transform> Positions => _positions;
        public string NearestPointTag => _nearestPointTag;
        public string BasePointTag => _basePointTag;
        public void SetObjects(List<ProducedObjectDescription> objects)
        {
            _objects = objects;
        }
        
        public float GetObjectTime()
        {
            return Time;
        }
        
        /// <summary>
        /// Needs at least one description; an empty list throws.
        /// </summary>
        public GameObject GetGameObject()
        {
            return _objects[0].ProducedObject;
        }

        public void SetTransform(Transform[] transforms)
        {
            _positions = transforms;
        }
    }
}
