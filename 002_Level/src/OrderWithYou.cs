/*
 * Handles an order object produced by the cook. Start claims the cook's saved out point once,
 * hides it, and asks CookManager whether the cook can leave OnlyDishes. When this object enters
 * nameState, the point is shown and the check repeats. SetResource, called by CookManager on
 * ContinueObject, makes the AddResource state yield the given resource.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ResourceValueProducer;
using Belmera.Game.NavGraph;
using UnityEngine;

public class OrderWithYou : MonoBehaviour
{
    private NavGraphPoint navGraphPoint;
    private ResourceValueProducerComponent producerComponent;

    [SerializeField] 
    private string nameState = string.Empty;
    
    private LevelObject levelObject;
    private void Start()
    {
        producerComponent = GetComponent<ResourceValueProducerComponent>();
        levelObject = GetComponent<LevelObject>();
        
        EventManager.Instance.AddEventListener<
            LevelObjectEvent>(OnCurrentLevelObject);

        navGraphPoint = CookManager.Instance.GetNavGraphPoint();
            
        if (navGraphPoint != null)
        {
            navGraphPoint.gameObject.SetActive(false);
        }
        
        // name is the GameObject name, and it must match one of CookManager's accepted clone names
        // for the check to have any effect.
        CookManager.Instance.CheckNextState(name);
    }
    
    private void OnCurrentLevelObject(LevelObjectEvent levelObjectEvent)
    {
        if (levelObjectEvent.Target == levelObject && levelObjectEvent.Target.CurrentStateName == nameState)
        {
            if (navGraphPoint != null)
            {
                navGraphPoint.gameObject.SetActive(true);
            }
            
            CookManager.Instance.CheckNextState(name);
        }
    }

    public void SetResource(Resource resource)
    {
        List<ResourceValue> resourceValues = new List<ResourceValue>();

        resourceValues.Add(new ResourceValue(resource, 1.0f));

        // Fetched here if Start has not yet assigned it.
        if (producerComponent == null)
        {
            producerComponent = GetComponent<ResourceValueProducerComponent>();
        }
        
        producerComponent.SetResourceForState("AddResource", resourceValues);
    }

    private void OnDestroy()
    {
        EventManager.Instance?.RemoveEventListener<
            LevelObjectEvent>(OnCurrentLevelObject);
    }
}
