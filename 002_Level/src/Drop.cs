/*
 * Ties a level object to the player's temporary point. Start registers the object in TaskCheck's
 * miss list, takes the point and hides it. When the object enters AddResource, every
 * ClientIndicator in the scene gets IncreaseMood02(true) and the point is shown again. OnDestroy
 * undoes the registration and the subscription.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.NavGraph;
using UnityEngine;

public class Drop : MonoBehaviour
{
    [SerializeField]
    private NavGraphPoint point;
    
    private LevelObject levelObject;
    private void Start()
    {
        levelObject = GetComponent<LevelObject>();
        
        TaskCheck.Instance.ListMissLevelObject.Add(levelObject);

        // Overwrites whatever point was serialized.
        point = PlayerController.Instance.TempPoint;

        point.gameObject.SetActive(false);
        
        EventManager.Instance.AddEventListener<
            LevelObjectEvent>(OnCurrentLevelObject);
    }
    
    private void OnCurrentLevelObject(LevelObjectEvent objectEvent)
    {
        if (objectEvent.Target == levelObject 
            && objectEvent.Target.CurrentStateName == "AddResource")
        {
            ClientIndicator[] clientIndicators = FindObjectsOfType<ClientIndicator>();

            foreach (var clientIndicator in clientIndicators)
            {
                clientIndicator.IncreaseMood02(true);
            }

            point.gameObject.SetActive(true);
        }
    }
    
     private void OnDestroy()
     {
        TaskCheck.Instance.ListMissLevelObject.Remove(levelObject);
        
        EventManager.Instance?.RemoveEventListener<
            LevelObjectEvent>(OnCurrentLevelObject);
     }
}
