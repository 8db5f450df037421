/*
 * Runs the cook station's state changes and hands cooked orders to the objects it produces. Init
 * sets production times from the level config, then subscribes to producer, level-object and
 * task-queue events. When a task on this cook ends, OnTaskInQueueEvent stores the task's final
 * resource. A later ContinueObject in the nameStateMySelf state pushes that resource into the
 * produced object, and EndObject stores the producer's out position, which OrderWithYou claims
 * once through GetNavGraphPoint. The cook switches between Idle and OnlyDishes depending on
 * PlaceController.CheckNextPoint, checked again on level-object events and whenever an order
 * object calls CheckNextState.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.NavGraph;
using Belmera.Game.TaskManagement;
using UnityEngine;

public class CookManager : Belmera.Utils.Singleton.SceneSingleton<CookManager>
{
   [Header("Обекты которые поместяться в ObjectProducerComponent")]
   [SerializeField]
   private List<Belmera.Game.LevelObject.Components.Producer.ObjectProducer.ProducedObjectDescription> producedObjectDescriptions;

   [SerializeField]
   private string nameStateMySelf;
   
   /// <summary>
   /// Dishwashing state names: ProducerEvent saves the out position when an EndObject event's level
   /// object is in one of these states.
   /// </summary>
   private readonly string[] nameWorkDishes = { "WorkDishes_0","WorkDishes_1","WorkDishes_2"};
   /// <summary>
   /// Names that CheckNextState accepts; Unity appends "(Clone)" to instantiated objects, so these
   /// match OrderWithYou instances passed by their GameObject name.
   /// </summary>
   private readonly string[] nameOrderWithYou =
   {
      "1_Res_OrderWithYou(Clone)",
      "2_Res_OrderWithYou(Clone)",
      "3_Res_OrderWithYou(Clone)",
      "4_Res_OrderWithYou(Clone)"
   };
   private ObjectProducerComponent objectProducerComponent;
   private LevelObject levelObject;

   /// <summary>
   /// Final cost resource of the last ended task on this cook, read on ContinueObject; it stays
   /// null until such a task has ended.
   /// </summary>
   private Resource resourceTaskCompleteMySelf = null;
   
   private PlaceController placeController;

   /// <summary>
   /// Out position of the latest finished object; GetNavGraphPoint gives it out once and then
   /// clears it.
   /// </summary>
   private NavGraphPoint savePoint;

   protected override void Init()
   {
      placeController = GetComponent<PlaceController>();
      
      objectProducerComponent = GetComponent <ObjectProducerComponent>();
      
      levelObject = GetComponent<LevelObject>();
      
      // Must follow the GetComponent call above, because the speeds are written into
      // objectProducerComponent.
      CalculateValueUpgradeSpeedWorking();
      
      EventManager.Instance.AddEventListener<ObjectProducerEvent>(ProducerEvent);
      
      EventManager.Instance.AddEventListener<LevelObjectEvent>(OnCurrentlevelObject);
      
      EventManager.Instance.AddEventListener<TaskInQueueEvent>(OnTaskInQueueEvent);
   }

   /// <summary>
   /// Clearing the field means only the first caller after an EndObject gets the point; later calls
   /// return null until the next EndObject.
   /// </summary>
   public NavGraphPoint GetNavGraphPoint()
   {
      NavGraphPoint temp = savePoint;
         
      savePoint = null;

      return temp;
   }
   
   
   /// <summary>
   /// Acts only in OnlyDishes and only for accepted names. For example, "2_Res_OrderWithYou(Clone)"
   /// with CheckNextPoint true moves the cook to Idle, and with false the cook stays in OnlyDishes.
   /// Other states and names are ignored.
   /// </summary>
   public void CheckNextState(string name)
   {
      if (levelObject.CurrentStateName == "OnlyDishes")
      {
         if (!nameOrderWithYou.Contains(name)) return;
         if (!placeController.CheckNextPoint())
         {
            levelObject.CurrentStateName = "OnlyDishes";
            return;
         }
         
         levelObject.CurrentStateName = "Idle";
      }
   }

   /// <summary>
   /// The first and any middle resources are added with 1 and the last with 0, so [A, B, C] gives
   /// A:1, B:1, C:0. The list needs at least one entry or the indexing throws. When the task ends,
   /// OnTaskInQueueEvent reads back that last entry.
   /// </summary>
   public void AddTaskCookOrderWithYou(List<Resource> tempListResources)
   {
      Task task = TaskCheck.Instance.GetTaskCook();
      
      TaskCost firstCost = new TaskCost(tempListResources[0], 1);
      
      task.TaskCostsNew.Add(firstCost);
      
      for (int i = 1; i < tempListResources.Count - 1; i++)
      {
         TaskCost newTaskCost = new TaskCost(tempListResources[i], 1);
      
         task.TaskCostsNew.Add(newTaskCost);
      }

      TaskCost lastCost = new TaskCost(tempListResources[tempListResources.Count - 1], 0);
      
      task.TaskCostsNew.Add(lastCost);
      
      levelObject.SetTaskState("Idle", task);
   }

   
   /// <summary>
   /// If no task is bound to the resource, nothing happens; otherwise its costs are emptied before
   /// it is removed from Idle.
   /// </summary>
   public void RemoveTask(Resource resource)
   {
      Task task = TaskCheck.Instance.TaskOnResource(resource);
      if (task == null)
      {
         return;
      }

      task.TaskCostsNew.Clear();
      
      levelObject.RemoveTaskState("Idle", task);
   }

   public bool GetStateIdle()
   {
      if (levelObject.CurrentStateName == "Idle")
      {
         return true;
      }

      return false;
   }

   public bool IsNextTask(LevelObject levelObject)
   {
      return this.levelObject == levelObject;
   }
   
   /// <summary>
   /// The WorkDishes check reads the state of the event's level object without comparing the
   /// event's producer to this cook's own.
   /// </summary>
   private void ProducerEvent(ObjectProducerEvent producerEvent)
   {
      if (nameWorkDishes.Contains(producerEvent.Target.LevelObject.CurrentStateName) && 
          producerEvent.EventSubtype == ObjectProducerEventType.EndObject)
      {
         savePoint = producerEvent.Target.OutPosition;
      }

      if (producerEvent.Target.LevelObject.CurrentStateName == nameStateMySelf)
      {
         // The sprite comes from resourceTaskCompleteMySelf, so a task on this cook must have
         // ended first or this line throws. The descriptions are then set for the state, and the
         // OrderWithYou on the first object receives the same resource.
         if (producerEvent.EventSubtype == ObjectProducerEventType.ContinueObject)
         {
            producedObjectDescriptions[0].ProducedObject.GetComponentInChildren<SpriteRenderer>().sprite =
               resourceTaskCompleteMySelf.Worlds[0].Sprites;

            objectProducerComponent.SetObjectsForState(nameStateMySelf, producedObjectDescriptions);
            
            producedObjectDescriptions[0].ProducedObject.GetComponent<OrderWithYou>().SetResource
               (resourceTaskCompleteMySelf);
         }
         
         if (producerEvent.EventSubtype == ObjectProducerEventType.EndObject)
         {
            savePoint = producerEvent.Target.OutPosition;
         }
      }
   }

   /// <summary>
   /// Only TaskEnded events aimed at this cook count. For tasks built by AddTaskCookOrderWithYou,
   /// Last() reads the resource that was added with 0.
   /// </summary>
   private void OnTaskInQueueEvent(TaskInQueueEvent queueEvent)
   {
      if (queueEvent.EventSubtype == TaskManagerEventType.TaskEnded &&
          queueEvent.Target.Target == levelObject)
      {
         resourceTaskCompleteMySelf = queueEvent.Target.Task.TaskCostsNew.Last().Resource;
      }
   }

   /// <summary>
   /// CurrentObject events are skipped. For this cook, Idle with no available point drops to
   /// OnlyDishes, and OnlyDishes with an available point returns to Idle. The second check sees the
   /// new state, but CheckNextPoint has just returned false, so the switch stands.
   /// </summary>
   private void OnCurrentlevelObject(LevelObjectEvent objectEvent)
   {
      if (objectEvent.EventSubtype == LevelObjectEventType.CurrentObject) return;
      
      if (objectEvent.Target == levelObject)
      {
         if (objectEvent.Target.CurrentStateName == "Idle" && !placeController.CheckNextPoint())
         {
            if (objectEvent.Target != null)
            {
               objectEvent.Target.CurrentStateName = "OnlyDishes";
            }
         }
         
         if (objectEvent.Target.CurrentStateName == "OnlyDishes" && placeController.CheckNextPoint())
         {

            objectEvent.Target.CurrentStateName = "Idle";
         }
      }
   }
   /// <summary>
   /// Picks an upgrade entry from the manual or TastySecrets speed config. If the config is of any
   /// other type, both speeds stay 0 and are still applied.
   /// </summary>
   private void CalculateValueUpgradeSpeedWorking()
   {
      var levelConfig = Belmera.Utils.Singleton.SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
      LevelConfig_Manual levelConfig_manual = levelConfig as LevelConfig_Manual;
      Level.TastySecretsLevelConfig tastySecretsLevelConfig = levelConfig as Level.TastySecretsLevelConfig;
      
      float valueSpeedScottWithYou = 0f;
      float valueSpeedScottDishes = 0f;
      
      if (levelConfig_manual != null)
      {
         // The PriceCostUpgrade index is whatever GetCountResource returns when given the last
         // index, and that entry's upgradeDo becomes the order time.
         valueSpeedScottWithYou = levelConfig_manual.ConfigSpeed.blockScottWithYou.
            PriceCostUpgrade[levelConfig_manual.ConfigSpeed.blockScottWithYou.GetCountResource
               (levelConfig_manual.ConfigSpeed.blockScottWithYou.PriceCostUpgrade.Count - 1)].upgradeDo;
      
         valueSpeedScottDishes = levelConfig_manual.ConfigSpeed.blockScottDishes.
            PriceCostUpgrade[levelConfig_manual.ConfigSpeed.blockScottDishes.GetCountResource
               (levelConfig_manual.ConfigSpeed.blockScottDishes.PriceCostUpgrade.Count - 1)].upgradeDo;
      }
      else if (tastySecretsLevelConfig != null)
      {
         valueSpeedScottWithYou = tastySecretsLevelConfig.ConfigSpeed.blockScottWithYou.
            PriceCostUpgrade[tastySecretsLevelConfig.ConfigSpeed.blockScottWithYou.GetCountResource
               (tastySecretsLevelConfig.ConfigSpeed.blockScottWithYou.PriceCostUpgrade.Count - 1)].upgradeDo;
      
         valueSpeedScottDishes = tastySecretsLevelConfig.ConfigSpeed.blockScottDishes.
            PriceCostUpgrade[tastySecretsLevelConfig.ConfigSpeed.blockScottDishes.GetCountResource
               (tastySecretsLevelConfig.ConfigSpeed.blockScottDishes.PriceCostUpgrade.Count - 1)].upgradeDo;
      }
     
      objectProducerComponent.SetTimeObjectForState("GetOrderWithYou", valueSpeedScottWithYou);
      
      // All three WorkDishes states share the dish speed.
      objectProducerComponent.SetTimeObjectForState("WorkDishes_0", valueSpeedScottDishes);
      objectProducerComponent.SetTimeObjectForState("WorkDishes_1", valueSpeedScottDishes);
      objectProducerComponent.SetTimeObjectForState("WorkDishes_2", valueSpeedScottDishes);
   }
   
   /// <summary>
   /// Listeners are removed on disable and again on destroy; the null-conditional covers an
   /// EventManager that is already gone during teardown.
   /// </summary>
   private void OnDisable()
   {
      EventManager.Instance?.
         RemoveEventListener<ObjectProducerEvent>(ProducerEvent);
      
      EventManager.Instance?.
         RemoveEventListener<LevelObjectEvent>(OnCurrentlevelObject);
      
      EventManager.Instance?.
         RemoveEventListener<TaskInQueueEvent>(OnTaskInQueueEvent);
   }

   protected override void OnDestroy()
   {
      base.OnDestroy();
      
      EventManager.Instance?.
         RemoveEventListener<ObjectProducerEvent> (ProducerEvent);
      
      EventManager.Instance?.
         RemoveEventListener<LevelObjectEvent>(OnCurrentlevelObject);

      EventManager.Instance?.
         RemoveEventListener<TaskInQueueEvent>(OnTaskInQueueEvent);
   }
}
