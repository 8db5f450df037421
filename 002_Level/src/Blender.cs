/*
 * Tracks where this blender's producer outputs drinks and sets how long its "Cooking" state lasts.
 * It listens for ObjectProducerEvent on the scene EventManager, and when its own producer reports
 * Working it stores the producer's OutPosition as a pending spawn point. A BlenderReadyDrink later
 * takes that point through GetPointBlender and clears it with RemovePoint. ExitState puts the
 * level object back to "Idle" unless it is "Empty". The listener is removed in OnDestroy.
 */
using Level.Tutorial;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.NavGraph;
using Belmera.Utils.Singleton;
using UnityEngine;

public class Blender : MonoBehaviour
{
    private NavGraphPoint pointSpawnDrink;
    private ObjectProducerComponent objectProducerComponent;
    private LevelObject levelObject;
    /// <summary>
    /// Cooking duration read from the speed upgrade config; it stays 0 if the level config is
    /// neither of the two checked types.
    /// </summary>
    private  float time;

    void Start()
    {
        SceneSingleton<EventManager>.Instance.AddEventListener<ObjectProducerEvent>(OnObjectProducer);
        levelObject = GetComponent<LevelObject>();
        objectProducerComponent = GetComponent<ObjectProducerComponent>();
        CalculateValueUpgradeSpeedWorking();
    }

    public NavGraphPoint GetPointBlender()
    {
        if (pointSpawnDrink == null) return null;
        return pointSpawnDrink;
    }

    public void RemovePoint()
    {
        pointSpawnDrink = null;
    }

    public void ExitState()
    {
        if (levelObject.CurrentStateName != "Empty")
        {
            levelObject.CurrentStateName = "Idle";
        }
    }

    private void OnObjectProducer(ObjectProducerEvent objectProducerEvent)
    {
        // Every producer in the scene raises these events, so events from other blenders are
        // ignored here.
        if (objectProducerEvent.Target != objectProducerComponent) return;

        if (objectProducerEvent.EventSubtype == ObjectProducerEventType.Working)
        {
            pointSpawnDrink = objectProducerEvent.Target.OutPosition;
        }
    }

    private void CalculateValueUpgradeSpeedWorking()
    {
        // Only one of the two casts can succeed for a given config; the manual (tutorial) config
        // is checked first.
        var levelConfigTutorial = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig as LevelConfig_Manual;
        var levelConfig =
            SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig as
                Level.TastySecretsLevelConfig;

        if (levelConfigTutorial != null)
        {
            // The upgrade entry is picked by the index that GetCountResource returns when given
            // the last index of PriceCostUpgrade, and its upgradeDo becomes the cooking time.
            time = levelConfigTutorial.ConfigSpeed.blockBlender.PriceCostUpgrade[
                levelConfigTutorial.ConfigSpeed.blockBlender.GetCountResource(
                    levelConfigTutorial.ConfigSpeed.blockBlender.PriceCostUpgrade.Count - 1)]
                .upgradeDo;
        }
        else if (levelConfig != null)
        {
            time =
                levelConfig.ConfigSpeed.blockBlender.PriceCostUpgrade[
                    levelConfig.ConfigSpeed.blockBlender.GetCountResource(
                        levelConfig.ConfigSpeed.blockBlender.PriceCostUpgrade.Count - 1)].upgradeDo;
        }

        // Runs at Start after objectProducerComponent is fetched, so the component must already be
        // on the same GameObject.
        objectProducerComponent.SetTimeObjectForState("Cooking", time);
    }

    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<ObjectProducerEvent>(OnObjectProducer);
    }
}
