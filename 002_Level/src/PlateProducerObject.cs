/*
 * Links a producer station to a finished Plate that it takes from the scene. In Start it claims
 * the first Plate whose GetPlate returns it. GetPlate clears that plate's flag, so no other
 * station takes the same plate. When its own producer completes, the held plate is marked complete
 * again. When its LevelObject reaches the AddResource state, the plate goes back to Idle with its
 * collider on, and the reference is dropped.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Utils.Singleton;
using UnityEngine;


public class PlateProducerObject : MonoBehaviour
{
    [SerializeField] private Plate plate;
    LevelObject levelObject;
    private ObjectProducerComponent objectProducerComponent;
    WorkComponent workComponent;

    private void Start()
    {
        levelObject = GetComponent<LevelObject>();
        workComponent = GetComponent<WorkComponent>();
        objectProducerComponent = GetComponent<ObjectProducerComponent>();
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectCurrent);

        // The producer is optional. Without one, OnObjectEvent is never registered and the held
        // plate is not marked complete again.
        if (objectProducerComponent != null)
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<ObjectProducerEvent>(OnObjectEvent);
        }
        
        // The loop stops at the first claim. If no plate is complete, plate keeps whatever value
        // the inspector gave it.
        foreach (var item in FindObjectsOfType<Plate>())
        {
            var temp = item.GetPlate();
            
            if (temp != null)
            {
                plate = temp;
                plate.PolygonColliderEnable(false);
                return;
            }
        }
    }

    private void OnObjectEvent(ObjectProducerEvent obj)
    {
        if (obj.Target != objectProducerComponent)
            return;
        
        if (obj.EventSubtype == ObjectProducerEventType.CompleteProduction && plate != null)
        {
            plate.IsComplete = true;
        }
    }

    private void OnLevelObjectCurrent(LevelObjectEvent objectEvent)
    {
        if (objectEvent.Target != levelObject)
            return;
        
        if (objectEvent.Target.CurrentStateName == "AddResource" && plate != null)
        {
            plate.LevelObjectForIdleState();
            plate.PolygonColliderEnable(true);
            plate = null;
        }
    }

    private void OnDestroy()
    {
        SceneSingleton<ContextMenu>.Instance?.RemoveLevelObjectQueue(levelObject);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectCurrent);
        
        if (objectProducerComponent != null)
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<ObjectProducerEvent>(OnObjectEvent);
        }
    }
}
