/*
 * Runs a waiting area that hands a resource to the player, and offers a navigation point once its
 * producer finishes. Task events for its own LevelObject drive it. A completed task picks the
 * resource from ResourceManager, stores it as a single ResourceValue, and sets the
 * AddResourceToPlayer state to produce it with the resource's sprite. A cancelled task, while the
 * inventory holds no resource, is cancelled in TaskManager, and the object returns to Idle once it
 * reaches PlayerComplete. When production completes, the producer's OutPosition becomes the
 * waiting point.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Level;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;


public class WaitingArea : MonoBehaviour
{
    [SerializeField] private List<ProducedObjectDescription> producedObjectDescriptions;
    [SerializeField] private NavGraphPoint pointWaiting;
    private LevelObject levelObject;
    private ObjectProducerComponent objectProducerComponent;
    private TaskInQueue tempTaskInQueue;
    private List<ResourceValue> listResourceValue;
    private PolygonCollider2D polygonCollider2D;

    // Start is called before the first frame update
    void Start()
    {
        polygonCollider2D = GetComponent<PolygonCollider2D>();
        listResourceValue = new List<ResourceValue>();
        levelObject = GetComponent<LevelObject>();
        objectProducerComponent = GetComponent<ObjectProducerComponent>();
        
        SceneSingleton<EventManager>.Instance.AddEventListener<TaskInQueueEvent>(OnTaskComplete);
        SceneSingleton<EventManager>.Instance.AddEventListener<ObjectProducerEvent>(OnObjectProducerEvent);
    }

    /// <summary>
    /// Returns null before the first production completes, and again after RemoveNavGraphPoint.
    /// </summary>
    public NavGraphPoint GetNavGraphPoint()
    {
        if (pointWaiting == null)
            return null;
        
        return pointWaiting;
        
    }

    public void RemoveNavGraphPoint()
    {
        pointWaiting = null;
    }

    public void SetCollider(bool isCollider)
    {
        polygonCollider2D.enabled = isCollider;
    }

    public List<ResourceValue> GetListResourceValue()  =>
        listResourceValue;
    

    /// <summary>
    /// Clears the stored list in place, so a list obtained earlier from GetListResourceValue
    /// becomes empty too.
    /// </summary>
    public void RemoveResourceValue() =>
        listResourceValue.Clear();
    
    

    private void OnObjectProducerEvent(ObjectProducerEvent objectProducerEvent)
    {
        if (objectProducerEvent.Target != objectProducerComponent)
            return;
        
        if (objectProducerEvent.EventSubtype == ObjectProducerEventType.CompleteProduction)
        {
            // Becomes the waiting point once production finishes. RemoveNavGraphPoint clears it
            // again.
            pointWaiting = objectProducerEvent.Target.OutPosition;
        }
    }

    private void OnTaskComplete(TaskInQueueEvent taskInQueueEvent)
    {
        if(taskInQueueEvent.Target.Target != levelObject)
            return;
        
        if (taskInQueueEvent.EventSubtype == TaskManagerEventType.CompleteTask)
        {
            Resource resource = SceneSingleton<ResourceManager>.Instance.GetResourceToWaitingArea();

            var level = SceneSingleton<Belmera.Game.Level.Level>.Instance;

            var levelResources = level.OnLevelResources;
                

            // If the resource is not among the level resources, the list is left as it was and can
            // still hold the previous resource.
            for (int i = 0; i < levelResources.Count; i++)
            {
               
                if (levelResources[i].Resource == resource)
                {
                    listResourceValue.Clear();
                    listResourceValue.Add(new ResourceValue(levelResources[i].Resource, 1));
                    break;
                }
            }
            
            // Only the first description's object gets the sprite. The list must not be empty,
            // since First throws on an empty sequence.
            producedObjectDescriptions.First().ProducedObject.GetComponentInChildren<SpriteRenderer>().sprite = GetSpriteResource(resource);
            
            objectProducerComponent.SetObjectsForState("AddResourceToPlayer", producedObjectDescriptions);
        }
        
        if(taskInQueueEvent.EventSubtype == TaskManagerEventType.CancelTask && !SceneSingleton<ResourceManager>.Instance.IsResourceInventory())
        {
            tempTaskInQueue = taskInQueueEvent.Target;
            SceneSingleton<TaskManager>.Instance.CancelTask(tempTaskInQueue);
            StartCoroutine(CheckState());
            
        }
    }

    private IEnumerator CheckState()
    {
        // Polls in steps of 0.1 seconds, so the reset to Idle can lag the state change by up to
        // that long.
        while (levelObject.CurrentStateName != "PlayerComplete")
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        levelObject.CurrentStateName = "Idle";
    }

    /// <summary>
    /// This method checks TastySecretsLevelConfig before LevelConfig_Manual, and uses world index 0
    /// when neither matches. With NumberRestaurant 2, the sprite comes from Worlds[2].
    /// </summary>
    private Sprite GetSpriteResource(Resource resource)
    {
        var configLevel = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        var levelConfig = configLevel as TastySecretsLevelConfig;
        var configLevelManual = configLevel as LevelConfig_Manual;
        int numberRestaurant = 0;
        if (levelConfig != null)
        {
            numberRestaurant = levelConfig.NumberRestaurant;
        }
        else if (configLevelManual != null)
        {
            numberRestaurant = configLevelManual.NumberRestaurant;
        }
        

        return resource.Worlds[numberRestaurant].Sprites;
    }

    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskComplete);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<ObjectProducerEvent>(OnObjectProducerEvent);
    }
}
