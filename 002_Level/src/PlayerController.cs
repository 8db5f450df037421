/*
 * Controls the player object as a scene singleton. Init starts a coroutine that waits 1.5 seconds,
 * reads the level's config (either a TastySecretsLevelConfig or a LevelConfig_Manual) and sets the
 * runner's speed from an upgrade table. Event handlers record the OutPosition of a producer that
 * completes, and switch the state to Clean or Idle when a task on a "Drop(Clone)" object starts or
 * completes. AbilitiesSpeed doubles a speed multiplier for a while; the runner's speed is always
 * set as speedRun times speedBonus.
 */
using DG.Tweening;
using Level;
using Level.Tutorial;
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.NavGraph;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using System.Collections;
using UnityEngine;

public class PlayerController : SceneSingleton<PlayerController>
{
    [SerializeField] private RunnerComponent runnerComponent;

    private float speedRun;
    private float speedBonus = 1;

    private LevelObject levelObject;
    public NavGraphPoint TempPoint => tempPoint;

    private TastySecretsLevelConfig config;

    private LevelConfig_Manual configManual;

    private NavGraphPoint tempPoint;
    protected override void Init()
    {
        levelObject = GetComponent<LevelObject>();
        StartCoroutine(DelayRunComponent());


        EventManager.Instance.AddEventListener<ObjectProducerEvent>(OnObjectProducerEvent);
        EventManager.Instance.AddEventListener<TaskInQueueEvent>(OnCurrentTask);
        EventManager.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }


    /// <summary>
    /// True in any state other than Work and Clean, including Idle.
    /// </summary>
    public bool IsPlayerIsNotWorkToClean()
    {
        return levelObject.CurrentStateName != "Work" && levelObject.CurrentStateName != "Clean";
    }

    public void CurrentState(string nameState)
    {
        levelObject.CurrentStateName = nameState;
    }

    public void AbilitiesSpeed(float timeAction)
    {
        // Calls stack: two overlapping calls give 4x, and each timer halves the multiplier once,
        // back to 1x after both end. Before DelayRunComponent finishes, speedRun is 0, so the
        // runner gets speed 0 until that coroutine applies the bonus.
        speedBonus *= 2;
        runnerComponent.SetSpeed(speedRun * speedBonus);
        StartCoroutine(ActionAbilities(timeAction));
    }

    private IEnumerator ActionAbilities(float timeAction)
    {
        yield return new WaitForSeconds(timeAction);
        speedBonus /= 2;
        runnerComponent.SetSpeed(speedRun * speedBonus);
    }

    private IEnumerator DelayRunComponent()
    {
        yield return new WaitForSeconds(1.5f);
        var profile = ProfileManager.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        var levelConfig = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        // Only one of the two casts is expected to succeed; when config is null, the manual one is
        // used.
        config = levelConfig as TastySecretsLevelConfig;
        configManual = levelConfig as LevelConfig_Manual;


        // The saved count of the blockAshley resource is the upgrade level that indexes
        // PriceCostUpgrade. For example, a count of 2 reads PriceCostUpgrade[2].upgradeDo, so the
        // count must stay below the table's length.
        speedRun = config != null ? config.ConfigSpeed.blockAshley.PriceCostUpgrade[(int)profile.GetPersistentResourceCount(config.ConfigSpeed.blockAshley.Resource.name)].upgradeDo :
            configManual.ConfigSpeed.blockAshley.PriceCostUpgrade[(int)profile.GetPersistentResourceCount(configManual.ConfigSpeed.blockAshley.Resource.name)].upgradeDo;

        runnerComponent.SetSpeed(speedRun * speedBonus);
    }

    private void OnLevelObjectEvent(LevelObjectEvent levelObjectEvent)
    {
        if (levelObjectEvent.Target != levelObject)
        {
            return;
        }
    }

    private void OnObjectProducerEvent(ObjectProducerEvent producerEvent)
    {
        // Not filtered by producer, so tempPoint holds the OutPosition of whichever producer
        // completed last.
        if (producerEvent.EventSubtype == ObjectProducerEventType.CompleteState)
        {
            tempPoint = producerEvent.Target.OutPosition;
        }
    }

    private void OnCurrentTask(TaskInQueueEvent queueEvent)
    {
        switch (queueEvent.EventSubtype)
        {
            case TaskManagerEventType.StartTask:
                // Drop tasks are recognised by the instantiated object's name, so that name must
                // stay "Drop(Clone)".
                if (queueEvent.Target.Target.name == "Drop(Clone)")
                {
                    levelObject.CurrentStateName = "Clean";
                }

                break;
            case TaskManagerEventType.CompleteTask:
                if (queueEvent.Target.Target.name == "Drop(Clone)")
                {
                    levelObject.CurrentStateName = "Idle";
                }
                break;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The null-conditional calls skip removal when no EventManager instance is left at
        // teardown.
        EventManager.Instance?.RemoveEventListener<ObjectProducerEvent>(OnObjectProducerEvent);
        EventManager.Instance?.RemoveEventListener<TaskInQueueEvent>(OnCurrentTask);
        EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
    }
}
