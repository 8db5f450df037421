/*
 * Keeps the player's carried resources in a cloud of CaseController slots: an active slot holds a
 * resource, and an inactive one is free. It listens to ResourceValueEvent and TaskInQueueEvent.
 * When a task starts executing, its target becomes tempObject. Slots that match a later negative
 * resource change are then recorded in dictTask under that target, and a later Added event for a
 * matching target empties those slots. When a resource outside listResourceDelivery fills the last
 * free slot, the drop indicator starts, and Drop runs when it completes. Init trims the slot list
 * to the player's upgrade level.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using UnityEngine.EventSystems;
using System.Collections;

using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;
using TMPro;

using Belmera.Common;


using Belmera.Game;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;

using Belmera.Game.Resources;



using Belmera.Game.TaskManagement;
using Belmera.Game.LevelObject.Components.AudioComponent;
using static Belmera.Game.TaskManagement.TaskManager;
using Belmera.Common.Audio;

using Belmera.Utils.Singleton;
using DG.Tweening;

/// <summary>
/// Менеджер ресурсов.
/// </summary>
public class ResourceManager : SceneSingleton<ResourceManager>
{
    /// <summary>
    /// Облако с ресурсами.
    /// </summary>
    [SerializeField]
    private Image cloud;

    /// <summary>
    /// Менеджер индикатора.
    /// </summary>
    [SerializeField]
    private DropManager dropManager;

    /// <summary>
    /// Лист ресурсов.
    /// </summary>
    [SerializeField]
    private List<Resource> listResourceDelivery;

    /// <summary>
    /// Лист картинок ресурсов.
    /// </summary>
    [SerializeField]
    private List<CaseController> listCaseImage;

    /// <summary>
    /// Признак отмены задачи.
    /// </summary>
    private bool isCancelledTask;

    /// <summary>
    /// Номер ресторана.
    /// </summary>
    private int numberRestaurant;

    /// <summary>
    /// Словарь задач.
    /// </summary>
    private Dictionary<LevelObject, List<CaseController>> dictTask;

    /// <summary>
    /// Временный объект.
    /// </summary>
    private LevelObject tempObject;

    /// <summary>
    /// Инициализация.
    /// </summary>
    protected override void Init()
    {
        // Both listeners are removed again in OnDestroy.
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResource);
        EventManager.Instance.AddEventListener<TaskInQueueEvent>(OnTaskEvent);

        // Maps each object that has had a task executing to the slots whose resources were matched
        // to it during that task.
        dictTask = new Dictionary<LevelObject, List<CaseController>>();
        // Reads Level.Instance.LevelConfig and the active profile, so both must exist when Init
        // runs.
        CalculateCloudUpgrade();
    }

    /// <summary>
    /// Удаление ресурса облака.
    /// </summary>
    public void RemoveResourceCloud()
    {
        if (dropManager != null) dropManager.StopIndicator();

        // Slots that CheckResourceTrashBox approves are emptied. If any were, the cloud hides only
        // once no slot stays active; otherwise the cloud hides and every active slot gets
        // CleanResourceValue.
        bool isResource = false;
        for (int i = 0; i < listCaseImage.Count; i++)
        {
            if (listCaseImage[i].CheckResourceTrashBox())
            {
                listCaseImage[i].RemoveResourceCloud();
                isResource = true;
            }
        }

        if (isResource)
        {
            for (int i = 0; i < listCaseImage.Count; i++)
            {
                if (listCaseImage[i].isActiveAndEnabled)
                {
                    return;
                }
            }
            cloud.enabled = false;
        }
        else
        {
            cloud.enabled = false;
            for (int i = 0; i < listCaseImage.Count; i++)
            {
                if (listCaseImage[i].isActiveAndEnabled)
                {
                    listCaseImage[i].CleanResourceValue();
                }
            }
        }
    }

    /// <summary>
    /// Признак попонения облака ресурсов.
    /// </summary>
    public bool IsFullResource()
    {
        // Returns true as soon as any slot is inactive, and false only when every slot is active
        // or the list is empty.
        for (int i = 0; i < listCaseImage.Count; i++)
        {
            if (!listCaseImage[i].isActiveAndEnabled)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Приврак путсого облака ресурсов.
    /// </summary>
    public bool IsEmptyResource()
    {
        // An empty slot list counts as empty and returns true.
        for (int i = 0; i < listCaseImage.Count; i++)
        {
            if (listCaseImage[i].isActiveAndEnabled)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Достать с ждущей зоны ресурс.
    /// </summary>
    public Resource GetResourceToWaitingArea()
    {
        // Where is lazy, so each First or FirstOrDefault below re-runs the filter. First throws
        // InvalidOperationException when no slot returns a resource, so callers need at least one
        // filled slot.
        IEnumerable<CaseController> list = listCaseImage.Where(
			controller => controller.GetResource() != null
		);

		Resource resource = list.First().GetResource();

        if (dropManager != null) dropManager.StopIndicator();
        list.First().DropResource();

        // This query runs after DropResource, so it sees the slots' state after the drop and hides
        // the cloud when none of them is active.
        if (list.FirstOrDefault(controller => controller.isActiveAndEnabled) == null)
        {
            cloud.enabled = false;
        }

        return resource;
    }

    /// <summary>
    /// Есть ли ресурсы в инвентаре.
    /// </summary>
    public bool IsResourceInventory()
    {
        // Unity's implicit Object-to-bool conversion turns the found controller into true, and a
        // null result into false.
        return listCaseImage.FirstOrDefault(controller => controller.isActiveAndEnabled);
    }

    /// <summary>
    /// Мигание облака красным.
    /// </summary>
    public void ColorCloud()
    {
        // The sequence turns the cloud red over 0.25 s and then back to white over 0.25 s, 0.5 s
        // in all.
        var sequence = DOTween.Sequence();
        sequence.Append(cloud.DOColor(Color.red, 0.25f));
        sequence.Append(cloud.DOColor(Color.white, 0.25f));
    }

    /// <summary>
    /// Событие задачи.
    /// </summary>
    private void OnTaskEvent(TaskInQueueEvent taskInQueueEvent)
    {
        if (taskInQueueEvent.EventSubtype == TaskManagerEventType.Added)
        {
            // A newly added task re-enables resource tracking after a Removing event.
            isCancelledTask = false;

            if (dictTask.Count > 0)
            {
                // Matching is by substring of the object name, so a target named "Client_02"
                // qualifies. The indexer below relies on that target having been added as a key by
                // an earlier Executing event.
                if (taskInQueueEvent.Target.Target.name.Contains("Client")
                || taskInQueueEvent.Target.Target.name.Contains("Cook")
                || taskInQueueEvent.Target.Target.name.Contains("Burner")
                || taskInQueueEvent.Target.Target.name.Contains("DessertTopping")
                || taskInQueueEvent.Target.Target.name.Contains("Freezer")
                || taskInQueueEvent.Target.Target.name.Contains("Additives"))
                {
                    for (int i = 0; i < dictTask[taskInQueueEvent.Target.Target].Count; i++)
                    {
                        // The indicator is stopped for each recorded slot, and the list is then
                        // cleared so the same slots are not emptied twice.
                        dictTask[taskInQueueEvent.Target.Target][i].RemoveResourceCloud();

                        if (dropManager != null) dropManager.StopIndicator();
                    }
                    dictTask[taskInQueueEvent.Target.Target].Clear();

                    // The cloud hides only when no slot remains active after the removal.
                    for (int i = 0; i < listCaseImage.Count; i++)
                    {
                        if (listCaseImage[i].isActiveAndEnabled)
                        {
                            return;
                        }
                    }
                    cloud.enabled = false;
                }
            }
        }
        
        else if (taskInQueueEvent.EventSubtype == TaskManagerEventType.Removing)
        {
            // While this is set, OnResource ignores every resource change until the next Added or
            // Executing event.
            isCancelledTask = true;
        }

        else if (taskInQueueEvent.EventSubtype == TaskManagerEventType.Executing)
        {
            isCancelledTask = false;
            // tempObject is the key OnResource records matched slots under, so it must be set
            // before those events arrive.
            tempObject = taskInQueueEvent.Target.Target;
            if (!dictTask.ContainsKey(tempObject))
            {
                dictTask.Add(tempObject, new List<CaseController>());
            }
        }
    }

    /// <summary>
    /// Событие ресурса.
    /// </summary>
    private void OnResource(ResourceValueEvent resourceValueEvent)
    {
        ResourceValue resourceValue = resourceValueEvent.Target;

        // Resources whose Worlds has fewer than three entries are never shown in the cloud.
        if (resourceValue.Resource.Worlds.Count < 3 || isCancelledTask) return;

        if (listResourceDelivery.Contains(resourceValue.Resource))
        {
            // For resources in listResourceDelivery, a positive count fills the first free slot
            // and shows the cloud. If no slot is free, nothing happens.
            if (resourceValue.Count > 0)
            {
                for (int i = 0; i < listCaseImage.Count; i++)
                {
                    if (!listCaseImage[i].isActiveAndEnabled)
                    {
                        listCaseImage[i].FillingImageSpriteResource(numberRestaurant, resourceValue);
                        cloud.enabled = true;
                        return;
                    }
                }
            }
            else
            {
                for (int i = 0; i < listCaseImage.Count; i++)
                {
                    // A zero or negative count records the first active slot whose resource and
                    // count match under the current task's object.
                    if (listCaseImage[i].isActiveAndEnabled && listCaseImage[i].CheckResource(resourceValue) && listCaseImage[i].CheckCountResource(resourceValueEvent.Target.Count))
                    {
                        dictTask[tempObject].Add(listCaseImage[i]);
                        return;
                    }
                }
            }
        }

        else
        {
            // For other resources, a matching active slot is recorded first, whatever the sign of
            // the count, and the method returns.
            for (int i = 0; i < listCaseImage.Count; i++)
            {
                if (listCaseImage[i].isActiveAndEnabled && listCaseImage[i].CheckResource(resourceValue) && listCaseImage[i].CheckCountResource(resourceValueEvent.Target.Count))
                {
                    dictTask[tempObject].Add(listCaseImage[i]);
                    return;
                }
            }

            // Otherwise the first free slot is filled. The loop breaks instead of returning, so
            // the full-cloud check below still runs.
            for (int i = 0; i < listCaseImage.Count; i++)
            {
                if (!listCaseImage[i].isActiveAndEnabled)
                {
                    listCaseImage[i].FillingImageSpriteResource(numberRestaurant, resourceValue);
                    cloud.enabled = true;
                    break;
                }
            }

            // Example: with three slots, two active, a new resource fills the third. This loop
            // then finds no free slot and the drop indicator starts. If every slot is already
            // full, nothing is filled, but the indicator still starts.
            for (int i = 0; i < listCaseImage.Count; i++)
            {
                if (!listCaseImage[i].isActiveAndEnabled)
                {
                    return;
                }
            }

            if (dropManager != null) dropManager.StartFilling(Drop);
        }
    }

    /// <summary>
    /// Делаем дроп.
    /// </summary>
    private void Drop()
    {
        // Cancels each task in the list returned by GetTaskList, switches the player to the "Drop"
        // state, then drops one slot picked at random.
        List<TaskInQueue> list = TaskManager.Instance.GetTaskList();
        for (int i = 0; i < list.Count; i++)
        {
            TaskManager.Instance.CancelTask(list[i]);
        }

        PlayerController.Instance.CurrentState("Drop");

        // The int overload of Random.Range excludes its maximum, so the index stays within 0 to
        // Count-1.
        listCaseImage[UnityEngine.Random.Range(0, listCaseImage.Count)].DropResource();
    }

    /// <summary>
    /// Calculates the cloud upgrade.
    /// </summary>
    private void CalculateCloudUpgrade()
    {
        // The level config may be either of two types. If it is neither, number and
        // numberRestaurant both stay 0.
        Level.TastySecretsLevelConfig tastySecretsLevelConfig = Belmera.Game.Level.Level.Instance.LevelConfig as Level.TastySecretsLevelConfig;
        LevelConfig_Manual levelConfigManual = Belmera.Game.Level.Level.Instance.LevelConfig as LevelConfig_Manual;

        Profile.TastySecretsPlayerProfile playerProfile = ProfileManager.Instance.GetActiveProfile<Profile.TastySecretsPlayerProfile>();
        int number = 0;
        if (tastySecretsLevelConfig != null)
        {
            numberRestaurant = tastySecretsLevelConfig.NumberRestaurant;
            // The profile count of the blockAshley resource acts as the upgrade level and indexes
            // PriceCostUpgrade. Its upgradeDo sets how many slots remain.
            number = tastySecretsLevelConfig.ConfigSlots.blockAshley.PriceCostUpgrade[(int)playerProfile.GetPersistentResourceCount(tastySecretsLevelConfig.ConfigSlots.blockAshley.Resource.name)].upgradeDo;
        }
        else if (levelConfigManual != null)
        {
            numberRestaurant = levelConfigManual.NumberRestaurant;
            number = levelConfigManual.ConfigSlots.blockAshley.PriceCostUpgrade[(int)playerProfile.GetPersistentResourceCount(levelConfigManual.ConfigSlots.blockAshley.Resource.name)].upgradeDo;
        }

        // Trimming runs from the end and stops at index number, so slots 0 to number are kept.
        // Example: 5 slots and number 3 destroy slot 4 and keep four. A number of Count-1 or more
        // removes nothing.
        for (int i = listCaseImage.Count - 1; i >= 0; i--)
        {
            if (i == number)
            {
                break;
            }

            Destroy(listCaseImage[i].gameObject);
            listCaseImage.RemoveAt(i);
        }
    }

    protected override void OnDestroy()
    {
        // The null-conditional skips removal when the EventManager instance is already null during
        // teardown.
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResource);
        EventManager.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskEvent);

        base.OnDestroy();
    }
}
