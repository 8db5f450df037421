/*
 * Claims a spawn point from a FreezerManager and shows it again when this object's level object
 * enters AddResource. Start takes the first manager with a non-null saved point and clears it
 * there, so no other freezer gets the same point. It then hides the point and lets the manager
 * recompute its state, and the AddResource handler recomputes it again.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.NavGraph;
using UnityEngine;

public class Freezer : MonoBehaviour
{
    [SerializeField]
    private FreezerManager freezerManager;
    
    [SerializeField]
    private NavGraphPoint point;
    
    private LevelObject levelObject;

    private void Start()
    {
        levelObject = GetComponent<LevelObject>();
        
        EventManager.Instance.AddEventListener<LevelObjectEvent>(OnCurrentLevelObject);
        
        FreezerManager[] freezerManagers = FindObjectsOfType<FreezerManager>();

        foreach (var manager in freezerManagers)
        {
            var tempPoint = manager.GetPointFreezer();

            if (tempPoint != null)
            {
                point = tempPoint;
                freezerManager = manager;
                manager.RemovePoint();
                break;
            }
        }
           
        // If no manager had a point, the serialized point and manager are used, and they must be
        // assigned or this throws.
        point.gameObject.SetActive(false);
        freezerManager.CheckStateFreezer();
    }
    
    private void OnCurrentLevelObject(LevelObjectEvent eventLevelObject)
    {
        if (eventLevelObject.Target != levelObject)
        {
            return;
        }
        if (eventLevelObject.Target.
            CurrentStateName == "AddResource")
        {
            
            point.gameObject.SetActive(true);
            
            freezerManager.CheckStateFreezer();
        }
    }
    
     private void OnDestroy()
     {
        EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnCurrentLevelObject);
     }
}
