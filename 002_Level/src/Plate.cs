/*
 * Tracks whether a plate's own producer has finished cooking, and lets one PlateProducerObject
 * claim the finished plate. Awake sets the same cooking time on four CookingProduction states,
 * taken from the plate speed upgrade in the level config, and then subscribes to producer events.
 * A CompleteProduction event from its own producer marks the plate complete. Every frame, Update
 * enables the click collider only in the Idle state or in a state whose name contains "Player".
 */
using System;
using Level;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Utils.Singleton;
using UnityEngine;

public class Plate : MonoBehaviour
{
    private ObjectProducerComponent objectProducerComponent;
    private LevelObject levelObject;
    private PolygonCollider2D polygonCollider2D;
    [SerializeField] private bool isComplete;
    private float time;
    
    public bool IsComplete
    {
        get => isComplete;
        set => isComplete = value;
    }

    private void Awake()
    {
        objectProducerComponent = GetComponent<ObjectProducerComponent>();
        levelObject = GetComponent<LevelObject>();
        polygonCollider2D = GetComponent<PolygonCollider2D>();
        CalculateValueUpgradeSpeedWorking();
        SceneSingleton<EventManager>.Instance.AddEventListener<ObjectProducerEvent>(OnObjectProducer);
    }

    /// <summary>
    /// Hands the plate out once per completion. The flag is cleared, so a second call returns null
    /// until the next CompleteProduction, or until IsComplete is set again.
    /// </summary>
    public Plate GetPlate()
    {
        if (isComplete)
        {
            isComplete = false;
            return this;
        }
        
        return null;
    }

    public void LevelObjectForIdleState()
    {
        levelObject.CurrentStateName = "Idle";
    }

    /// <summary>
    /// The value holds only until the next Update, which sets the collider from the state name
    /// every frame.
    /// </summary>
    public void PolygonColliderEnable(bool isEnabled)
    {
        polygonCollider2D.enabled = isEnabled;
    }

    private void OnObjectProducer(ObjectProducerEvent objectProducerEvent)
    {
        if (objectProducerComponent != objectProducerEvent.Target)
            return;
        
        if (objectProducerEvent.EventSubtype == ObjectProducerEventType.CompleteProduction)
        {
            isComplete = true;
        }
    }
    
    /// <summary>
    /// time is the upgradeDo of the ConfigSpeed plate entry at the index that GetCountResource
    /// returns for the list's last index, with the manual config checked first. If neither config
    /// type matches, time stays 0 and 0 is passed to all four states.
    /// </summary>
    private void CalculateValueUpgradeSpeedWorking()
    {
        LevelConfig configLevel = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        var levelConfig = configLevel as TastySecretsLevelConfig;
        var configLevelManual = configLevel as LevelConfig_Manual;
        
        if (configLevelManual != null)
        {
            time =
            configLevelManual.ConfigSpeed.blockPlate.PriceCostUpgrade[
                    configLevelManual.ConfigSpeed.blockPlate.GetCountResource(configLevelManual.ConfigSpeed.blockPlate.PriceCostUpgrade.Count - 1)]
                .upgradeDo;
        }
        else if (levelConfig != null)
        {
            time =
            levelConfig.ConfigSpeed.blockPlate.PriceCostUpgrade[
                    levelConfig.ConfigSpeed.blockPlate.GetCountResource(levelConfig.ConfigSpeed.blockPlate.PriceCostUpgrade.Count - 1)]
                .upgradeDo;
        }
        objectProducerComponent.SetTimeObjectForState("CookingProduction_0", time);
        objectProducerComponent.SetTimeObjectForState("CookingProduction_1", time);
        objectProducerComponent.SetTimeObjectForState("CookingProduction_2", time);
        objectProducerComponent.SetTimeObjectForState("CookingProduction_3", time);
    }
    
    private void Update()
    {
        if (levelObject.CurrentStateName == "Idle" || levelObject.CurrentStateName.Contains("Player"))
        {
            polygonCollider2D.enabled = true;
        }
        else
        {
            polygonCollider2D.enabled = false;
        }
    }
    
    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<ObjectProducerEvent>(OnObjectProducer);
    }
}
