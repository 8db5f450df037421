/*
 * Drives a freezer producer. It sets the producer's times from the level config, records the out
 * position of each object it finishes, and sets its level object to Empty or Idle from the
 * visibility of its spawn points. Freezer objects claim the recorded point through GetPointFreezer
 * and RemovePoint, then call CheckStateFreezer after hiding or showing a point, so the state
 * follows those changes.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.NavGraph;
using Belmera.Utils.Singleton;
using UnityEngine;

public class FreezerManager : Belmera.Utils.Singleton.SceneSingleton<FreezerManager>
{
    [SerializeField]
    private List<NavGraphPoint> pointsSpawnUpgradeDrink;
    private ObjectProducerComponent objectProducerComponent;
    private LevelObject levelObject;

    private NavGraphPoint savePoint;
    
    protected override void Init()
    {
        levelObject = GetComponent<LevelObject>();
        
        objectProducerComponent = GetComponent <ObjectProducerComponent>();
        
        CalculateValueUpgradeSpeedWorking();
        
        EventManager.Instance.AddEventListener<ObjectProducerEvent>(OnObjectProducer);
    }
         
    /// <summary>
    /// Does not clear the point; callers use RemovePoint so the next freezer does not claim the
    /// same point.
    /// </summary>
    public NavGraphPoint GetPointFreezer()
    {

        if (savePoint == null)
        {
            return null;
        }
        
        return savePoint;
    }

    public void RemovePoint()
    {
        savePoint = null;
    }

    /// <summary>
    /// Any active and enabled spawn point moves Empty to Idle and leaves other states alone; with
    /// none, the state becomes Empty. For example, [hidden, shown] in Empty becomes Idle, and
    /// [hidden, hidden] or an empty list in any state becomes Empty.
    /// </summary>
    public void CheckStateFreezer()
    {
        for (var i = 0; i < pointsSpawnUpgradeDrink.Count; i++)
        {
            if (pointsSpawnUpgradeDrink[i].isActiveAndEnabled)
            {
                if (levelObject.CurrentStateName != "Empty")
                {
                    return;
                }
                  
                levelObject.CurrentStateName = "Idle";
                return;
            }
        }

        levelObject.CurrentStateName = "Empty";
    }

    private void OnObjectProducer(ObjectProducerEvent objectProducerEvent)
    {
        // Only events from this manager's own producer are recorded.
        if (objectProducerEvent.Target == objectProducerComponent)
        {
            if (objectProducerEvent.EventSubtype == ObjectProducerEventType.EndObject)
            {
                savePoint = objectProducerEvent.Target.OutPosition;
            }
        }
    }
    
    /// <summary>
    /// Uses the same lookup as CookManager but on blockFreezer; with any other config type, 0 is
    /// applied to all three CookingUpdateDrink states.
    /// </summary>
    private void CalculateValueUpgradeSpeedWorking()
    {
        var levelConfig = Belmera.Utils.Singleton.SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        LevelConfig_Manual levelConfig_manual = levelConfig as LevelConfig_Manual;
        Level.TastySecretsLevelConfig tastySecretsLevelConfig = levelConfig as Level.TastySecretsLevelConfig;
      
        float valueSpeedFreezer = 0f;
        
        if (levelConfig_manual != null)
        {
            valueSpeedFreezer = levelConfig_manual.ConfigSpeed.blockFreezer.
                PriceCostUpgrade[levelConfig_manual.ConfigSpeed.blockFreezer.GetCountResource
                    (levelConfig_manual.ConfigSpeed.blockFreezer.PriceCostUpgrade.Count - 1)].upgradeDo;
        }
        else if (tastySecretsLevelConfig != null)
        {
            valueSpeedFreezer = tastySecretsLevelConfig.ConfigSpeed.blockFreezer.
                PriceCostUpgrade[tastySecretsLevelConfig.ConfigSpeed.blockFreezer.GetCountResource
                    (tastySecretsLevelConfig.ConfigSpeed.blockFreezer.PriceCostUpgrade.Count - 1)].upgradeDo;
        }

        objectProducerComponent.SetTimeObjectForState("CookingUpdateDrink_0", valueSpeedFreezer);
        objectProducerComponent.SetTimeObjectForState("CookingUpdateDrink_1", valueSpeedFreezer);
        objectProducerComponent.SetTimeObjectForState("CookingUpdateDrink_2", valueSpeedFreezer);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        EventManager.Instance?.RemoveEventListener<ObjectProducerEvent>(OnObjectProducer);
    }
}
