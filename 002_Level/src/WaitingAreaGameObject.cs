/*
 * Claims the resources and navigation point of a WaitingArea in the scene for this level object.
 * On Start it moves the first non-empty resource list into the producer's "AddResource" state. It
 * then takes the first area that has a nav point, hides that point and disables the area's
 * collider. Both come back on when a LevelObjectEvent for this object reports the "AddResource"
 * state. The listener is registered on the scene EventManager and removed on destroy.
 */
using UnityEngine;

using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ResourceValueProducer;
using Belmera.Game.NavGraph;
using Belmera.Utils.Singleton;

using System.Collections.Generic;


public class WaitingAreaGameObject : MonoBehaviour
{
    [SerializeField]
    private List<ResourceValue> listResourceValue;

    [SerializeField]
    private NavGraphPoint point;


    private ResourceValueProducerComponent resourceValueProducerComponent;
    private LevelObject levelObject;
    private WaitingArea waitingArea;

    private void Start()
    {
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        this.levelObject = GetComponent<LevelObject>();
        resourceValueProducerComponent = GetComponent<ResourceValueProducerComponent>();

        // Moves resources from the first WaitingArea with a non-empty list; the break stops later
        // areas adding duplicates.
        foreach (WaitingArea area in FindObjectsOfType<WaitingArea>())
        {
            if (area.GetListResourceValue().Count > 0)
            {
                listResourceValue.AddRange(area.GetListResourceValue());
                area.RemoveResourceValue();
                break;
            }
        }
        resourceValueProducerComponent.SetResourceForState("AddResource", listResourceValue);

        // Takes the first area still holding a nav point and removes the point from it. The kept
        // reference to that area is what Start and the event handler later toggle.
        foreach (WaitingArea area in FindObjectsOfType<WaitingArea>())
        {
            if (area.GetNavGraphPoint() != null)
            {
                point = area.GetNavGraphPoint();
                area.RemoveNavGraphPoint();
                waitingArea = area;
                break;
            }
        }

        // The point and the collider stay hidden until this object enters the "AddResource" state.
        waitingArea.SetCollider(false);
        point.gameObject.SetActive(false);
    }

    private void OnLevelObjectEvent(LevelObjectEvent objectEvent)
    {
        if (objectEvent.Target != levelObject)
        {
            return;
        }

        // Events for other level objects are ignored above, so only this object's own state change
        // re-enables its point and collider.
        if (objectEvent.Target.CurrentStateName == "AddResource")
        {
            point.gameObject.SetActive(true);
            waitingArea.SetCollider(true);
        }
    }

    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
