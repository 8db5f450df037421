/*
 * Runs one customer from arrival to departure by reacting to events about its own LevelObject.
 * InitClient places it on a ClientPoint, sets its patience and subscribes three listeners.
 * Entering the "ExpectationDishes" state makes OnLevelObjectState call FillingsTask, which turns
 * the order into kitchen tasks and fills the ClientCloud. OnTaskCheck hides served dishes and
 * switches to "Eat" once the cloud is empty or a "MySelf" order is handed over. "Payment" makes
 * SetMoney pay out, and "NextClient" leads to DestroyClient. Special behaviours are chosen by
 * comparing the GameObject name with clone names such as "Client_Humorist(Clone)".
 */
using Level;
using Level.Tutorial;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using Task = Belmera.Game.TaskManagement.Task;

public class Client : MonoBehaviour
{
    #region NameState

    /// <summary>
    /// State name whose entry triggers FillingsTask; OnLevelObjectState clears it after the first
    /// match, as it clears nameNextClient in its own branch.
    /// </summary>
    private string nameCurrentState = "ExpectationDishes";
    private string nameNextClient = "NextClient";

    #endregion

    #region ExpectationOrder

    [SerializeField]
    private BoobBucks boobBucks;
    [SerializeField]
    private ClientCloud	cloudClient;
    [SerializeField]
    private List<Sprite> listSpriteMySelf;

    private LevelObject levelObject;
    private List<Task> listTaskClient;
    private List<Sprite> spriteResources;

    private ClientPoint clientPoint;

    /// <summary>
    /// Sum of ResourceCost over the ordered dishes, not counting the first list entry; SetMoney
    /// scales it and adds the tip to it.
    /// </summary>
    private int countMoney;
    private int countTip;
    /// <summary>
    /// Pay multiplier: 1 normally, 2 while AbilitiesSpeedWorking is in effect.
    /// </summary>
    private int bonusMoney = 1;

    private Order order;
    /// <summary>
    /// Second Order built from the same dishes and flag; DelayForgottenOrder strips its MySelf
    /// entry and hands it to DisherManager when the Idiot client swaps orders.
    /// </summary>
    private Order orderPriority;

    public Order OrderPriority
    {
        get => orderPriority;
    }

    #endregion

    #region Parameter Level

    private int countDishes;
    
    private TastySecretsLevelConfig config;
    private LevelConfig_Manual configManual;
    #endregion

    /// <summary>
    /// Last resource of a takeaway ("MySelf") order; when it is set, DestroyClient and
    /// DelayForgottenOrder cancel its cook task.
    /// </summary>
    private Resource mySelfResource;

    private bool isMySelf;

    public bool IsMySelf { get => isMySelf; }

    /// <summary>
    /// Must run before any event reaches this client, because it sets the config fields,
    /// levelObject and task lists that the listeners read. Each restaurant index lookup reads
    /// config if that cast succeeded and otherwise configManual.
    /// </summary>
    public void InitClient(ClientPoint point, Order order, float timeWaiting)
    {
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectState);
        
        LevelConfig levelConfig = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        config = levelConfig as TastySecretsLevelConfig;
        configManual = levelConfig as LevelConfig_Manual;

        // The first dish entry is the idle cost that every task starts with, so it is left out of
        // the count; an order of [A, B, C] gives 2.
        countDishes = order.listResourceDishes.Count - 1;

        levelObject = GetComponent<LevelObject>();
        spriteResources = new List<Sprite>();
        listTaskClient = new List<Task>();

        point.isFull = true;
        clientPoint = point;
        transform.position = clientPoint.Point.position;
        cloudClient.ClientIndicator.onOutMood += GetOutMood;

        cloudClient.SelectMenu();
        this.order = order;
        orderPriority = new Order(order.listResourceDishes,order.isMySelf);

        SceneSingleton<TaskCheck>.Instance.ListMissLevelObject.Add(levelObject);

        // Instantiated prefabs carry the "(Clone)" suffix, so these comparisons match spawned
        // Humorist and Grumbler clients; the Humorist's waiting time is doubled before it is
        // applied.
        if (name == "Client_Humorist(Clone)")
            timeWaiting *= 2f;
        
        cloudClient.ClientIndicator.TimeWaiting = timeWaiting;
        if(name == "Client_Grumbler(Clone)")
            cloudClient.ClientIndicator.HalfMood();

        isMySelf = this.order.isMySelf;
        SceneSingleton<EventManager>.Instance.AddEventListener<TaskInQueueEvent>(OnTaskCheck);
        SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnPaymentState);
    }

    /// <summary>
    /// Pays out when this client's own object enters "Payment"; SetMoney itself returns early once
    /// a tip has been set.
    /// </summary>
    private void OnPaymentState(LevelObjectEvent objectEvent)
    {
        if(objectEvent.Target == levelObject && objectEvent.Target.CurrentStateName == "Payment")
            SetMoney();
    }
    
    /// <summary>
    /// Reacts only to CheckKitchenTask events for this client's own task. Index 0 of TaskCostsNew
    /// holds the idle cost that FillingsTask puts first, so delivered dishes are read from index 1
    /// onward.
    /// </summary>
    private void OnTaskCheck(TaskInQueueEvent taskInQueueEvent)
    {
        if (taskInQueueEvent.Target.Target != levelObject)
            return;

        if (taskInQueueEvent.EventSubtype != TaskManagerEventType.CheckKitchenTask)
            return;
        
        if (taskInQueueEvent.Target.Task.TaskCostsNew.Count == 0)
            return;
        
        // A last cost whose resource name contains "MySelf" marks the takeaway task, which ends
        // the wait at once without matching dishes.
        if (taskInQueueEvent.Target.Task.TaskCostsNew.Last().Resource.name.Contains("MySelf"))
        {
            
            cloudClient.CloseCloud();
            // Also stops DelayForgottenOrder and ActionAbilities if they are running; a stopped
            // ActionAbilities leaves bonusMoney at 2.
            StopAllCoroutines();
            cloudClient.CloseCloud();
            levelObject.CurrentStateName = "Eat";

            // A served Humorist raises the mood of every other ClientIndicator in the scene.
            if (name == "Client_Humorist(Clone)")
            {
                var humorList = FindObjectsOfType<ClientIndicator>();

                foreach (var client in humorList)
                {
                    if (client != cloudClient.ClientIndicator)
                    {
                        client.IncreaseMood05();
                    }
                }
            }

            return;
        }
            

        
        // Index into each Resource's Worlds list, taken from whichever config cast succeeded in
        // InitClient.
        int numberRestarunt = config!=null?config.NumberRestaurant:configManual.NumberRestaurant;
        
        List<Sprite> deliveredSprites = new List<Sprite>();
        for (int i = 1; i < taskInQueueEvent.Target.Task.TaskCostsNew.Count; i++)
        {
            deliveredSprites.Add(taskInQueueEvent.Target.Task.TaskCostsNew[i].Resource.Worlds[numberRestarunt].Sprites);
        }

        if(deliveredSprites.Count > 0)
            cloudClient.ClientIndicator.IncreaseMood();

        // Each delivered sprite hides one matching image in the cloud.
        for (int i = 0; i < deliveredSprites.Count; i++)
            cloudClient.CloseElementCloud(deliveredSprites[i]);

        // Walks backward so removing a task does not shift the ones still to visit. A task leaves
        // both the state and listTaskClient as soon as one of its costs shows a delivered sprite;
        // costs whose Resource has fewer than four Worlds are skipped. For dishes B and C,
        // delivering B drops [idle,B,C] and [idle,B] but keeps [idle,C].
        for (int i = listTaskClient.Count - 1; i >=0; i--)
        {
            for (int j = 0; j < listTaskClient[i].TaskCostsNew.Count; j++)
            {
                if (listTaskClient[i].TaskCostsNew[j].Resource.Worlds.Count >= 4 && 
                    deliveredSprites.Contains(listTaskClient[i].TaskCostsNew[j].Resource.Worlds[numberRestarunt].Sprites))
                {
                    levelObject.GetLevelObjectState("ExpectationDishes").Tasks.Remove(listTaskClient[i]);
                    listTaskClient[i].TaskCostsNew.Clear();
                    listTaskClient.Remove(listTaskClient[i]);
                    break;
                }
            }
        }

        // Once every dish image is hidden, the client moves to eating.
        if (cloudClient.IsCloseAllCloud())
        {
            
            StopAllCoroutines();
            cloudClient.CloseCloud();
            levelObject.CurrentStateName = "Eat";
            
            if (name == "Client_Humorist(Clone)")
            {
                var humorList = FindObjectsOfType<ClientIndicator>();

                foreach (var client in humorList)
                {
                    if (client != cloudClient.ClientIndicator)
                    {
                        client.IncreaseMood05();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the current state's tasks from the order, so it first clears the old tasks, sprites
    /// and pay. It is called from OnLevelObjectState and again by DelayForgottenOrder after an
    /// order swap. Every task starts with an idle cost for the first dish entry; the other entries
    /// are the dishes shown in the cloud and paid for.
    /// </summary>
    public void FillingsTask()
    {
        levelObject.CurrentState.Tasks.Clear();
        listTaskClient.Clear();
        
        spriteResources.Clear();
        countMoney = 0;
        int numberRestarunt = config!=null?config.NumberRestaurant:configManual.NumberRestaurant;

            Order tempOrder = new Order(order.listResourceDishes, order.isMySelf);
            SceneSingleton<ClientManager>.Instance.AddPriorityTaskAdditives(tempOrder, true);
            
        // Takeaway order: the dishes are the entries between the first and the last, and the last
        // is the MySelf resource. When both lists hold [A, B, C, M], B and C give the cloud
        // sprites and the cost, and RemoveRange(1, 2) leaves [A, M] for a single task.
        if (tempOrder.isMySelf)
        {
            TaskCost idle = new TaskCost(tempOrder.listResourceDishes[0], 1);
            Task tmpTask = null;
            // Removing the last seven characters drops "(Clone)", so "Client_Idiot(Clone)" asks
            // TaskCheck for "Client_Idiot".
            tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
            
            List<Resource> listMySelf = new List<Resource>();
            for (int i = 0; i < tempOrder.listResourceDishes.Count; i++)
            {
                listMySelf.Add(tempOrder.listResourceDishes[i]);
                if (i >= 1 && i != tempOrder.listResourceDishes.Count - 1)
                {
                    spriteResources.Add(tempOrder.listResourceDishes[i].Worlds[numberRestarunt].Sprites);
                    countMoney += tempOrder.listResourceDishes[i].Worlds[numberRestarunt].ResourceCost;
                }
            }
            tempOrder.listResourceDishes.RemoveRange(1, order.listResourceDishes.Count - 2);
            
            mySelfResource = tempOrder.listResourceDishes.Last();
            // The MySelf resource name must end in a digit that is a valid index into
            // listSpriteMySelf; that digit picks the cloud sprite.
            int index = (int)char.GetNumericValue(mySelfResource.name.Last());
            cloudClient.Cloud.sprite = listSpriteMySelf[index];
            tempOrder.listResourceDishes.ForEach(resource => {
                TaskCost taskCost = new TaskCost(resource, 1);
                tmpTask.TaskCostsNew.Add(taskCost);});

            AddTask(tmpTask);
            listTaskClient.Add(tmpTask);

            // This second task holds only the idle cost and is added to the state but not to
            // listTaskClient, so OnTaskCheck never removes it.
            tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
            tmpTask.TaskCostsNew.Add(idle);

            AddTask(tmpTask);

            // listMySelf was filled before the trim, so CookManager receives the full order.
            SceneSingleton<CookManager>.Instance.AddTaskCookOrderWithYou(listMySelf);
            cloudClient.DeliveryIndicator.SetSprite(mySelfResource);
        }
        else
        {

            TaskCost idle = new TaskCost(tempOrder.listResourceDishes[0], 1);
            Task tmpTask = null;
            // Builds one task with all the dishes plus the subsets below, each prefixed by idle.
            // With B and C (count 3) the tasks are [B,C], [B] and [C]; with B, C and D (count 4)
            // they are [B,C,D], [B,C], [C,D], [B], [C] and [D]. Any other count adds no dish task,
            // no sprite and no cost.
            switch (tempOrder.listResourceDishes.Count)
            {
                case 2:
                    tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
                    tmpTask.TaskCostsNew.Add(idle);
                    
                    for (int i = 1; i < tempOrder.listResourceDishes.Count; i++)
                    {
                        TaskCost taskCost = new TaskCost(tempOrder.listResourceDishes[i], 1); 
                        tmpTask.TaskCostsNew.Add(taskCost);
                        spriteResources.Add(tempOrder.listResourceDishes[i].Worlds[numberRestarunt].Sprites);
                        countMoney += tempOrder.listResourceDishes[i].Worlds[numberRestarunt].ResourceCost;
                    }  
                    AddTask(tmpTask);
                    listTaskClient.Add(tmpTask);
                    break;
                case 3:
                    tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
                    tmpTask.TaskCostsNew.Add(idle);
                    
                    for (int i = 1; i < tempOrder.listResourceDishes.Count; i++)
                    {
                        TaskCost taskCost = new TaskCost(tempOrder.listResourceDishes[i], 1); 
                        tmpTask.TaskCostsNew.Add(taskCost);
                        spriteResources.Add(tempOrder.listResourceDishes[i].Worlds[numberRestarunt].Sprites);
                        countMoney += tempOrder.listResourceDishes[i].Worlds[numberRestarunt].ResourceCost;
                    }
                    
                    AddTask(tmpTask);
                    listTaskClient.Add(tmpTask);

                    tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
                    
                    tmpTask.TaskCostsNew.Add(idle);
                    tmpTask.TaskCostsNew.Add(new TaskCost(tempOrder.listResourceDishes[1], 1));
                    
                    AddTask(tmpTask);
                    listTaskClient.Add(tmpTask);

                    tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
                    
                    tmpTask.TaskCostsNew.Add(idle);
                    tmpTask.TaskCostsNew.Add(new TaskCost(tempOrder.listResourceDishes[2], 1));
                    
                    AddTask(tmpTask);
                    listTaskClient.Add(tmpTask);

                    break;
                case 4:

                    tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
                    tmpTask.TaskCostsNew.Add(idle);
                        
                    for (int i = 1; i < tempOrder.listResourceDishes.Count; i++)
                    {
                        TaskCost taskCost = new TaskCost(tempOrder.listResourceDishes[i], 1); 
                        tmpTask.TaskCostsNew.Add(taskCost);
                        spriteResources.Add(tempOrder.listResourceDishes[i].Worlds[numberRestarunt].Sprites);
                        countMoney += tempOrder.listResourceDishes[i].Worlds[numberRestarunt].ResourceCost;
                    }

                    AddTask(tmpTask);
                    listTaskClient.Add(tmpTask);

                    tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
                    
                    tmpTask.TaskCostsNew.Add(idle);
                    tmpTask.TaskCostsNew.Add(new TaskCost(tempOrder.listResourceDishes[1], 1));
                    tmpTask.TaskCostsNew.Add(new TaskCost(tempOrder.listResourceDishes[2], 1));

                    AddTask(tmpTask);
                    listTaskClient.Add(tmpTask);

                    tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
                    
                    tmpTask.TaskCostsNew.Add(idle);
                    tmpTask.TaskCostsNew.Add(new TaskCost(tempOrder.listResourceDishes[2], 1));
                    tmpTask.TaskCostsNew.Add(new TaskCost(tempOrder.listResourceDishes[3], 1));

                    AddTask(tmpTask);
                    listTaskClient.Add(tmpTask);
                    
                    tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
                    
                    tmpTask.TaskCostsNew.Add(idle);
                    tmpTask.TaskCostsNew.Add(new TaskCost(tempOrder.listResourceDishes[1], 1));

                    AddTask(tmpTask);
                    listTaskClient.Add(tmpTask);
                    
                    tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
                    
                    tmpTask.TaskCostsNew.Add(idle);
                    tmpTask.TaskCostsNew.Add(new TaskCost(tempOrder.listResourceDishes[2], 1));

                    AddTask(tmpTask);
                    listTaskClient.Add(tmpTask);
                    
                    tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
                    
                    tmpTask.TaskCostsNew.Add(idle);
                    tmpTask.TaskCostsNew.Add(new TaskCost(tempOrder.listResourceDishes[3], 1));

                    AddTask(tmpTask);
                    listTaskClient.Add(tmpTask);

                    break;
            }
            // A final task holding only the idle cost, kept out of listTaskClient as in the
            // takeaway branch.
            tmpTask = SceneSingleton<TaskCheck>.Instance.GetTaskClient(name.Remove(name.Length - 7));
            tmpTask.TaskCostsNew.Add(idle);
            AddTask(tmpTask);
        }

        cloudClient.FillCloud(spriteResources);

        // Idiot and Critic clients start the timed cloud overlay in DelayForgottenOrder.
        if (name == "Client_Idiot(Clone)" || name == "Client_Critic(Clone)")
            StartCoroutine(DelayForgottenOrder());
    }
 
    /// <summary>
    /// After 8 seconds, covers the active temporary cloud images with the forgotten sprite and
    /// raises the MakeOrder tutorial step. The Idiot then waits 20 more seconds, returns its
    /// priority order to DisherManager, cancels any takeaway cook task, takes a new order, hides
    /// the overlay and rebuilds its tasks. Serving the client earlier stops this coroutine through
    /// StopAllCoroutines.
    /// </summary>
    private IEnumerator DelayForgottenOrder()
    {
        yield return new WaitForSeconds(8f);
        
        cloudClient.FillingSpriteCloud(forgotten);

        SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, (int)TutorialState.MakeOrder));

        if (this.name == "Client_Idiot(Clone)")
        {
            yield return new WaitForSeconds(20f);

            if(orderPriority.isMySelf)
            {
                // Drops the trailing MySelf resource, so the returned order is a plain dish order.
                orderPriority.listResourceDishes.RemoveAt(orderPriority.listResourceDishes.Count - 1);
                orderPriority.isMySelf = false;
            }

            SceneSingleton<DisherManager>.Instance.SetOrder(orderPriority);

            if (mySelfResource != null)
            {
                SceneSingleton<CookManager>.Instance.RemoveTask(mySelfResource);
                if (SceneSingleton<DisherManager>.Instance.TempListMySelf.Contains(mySelfResource))
                    SceneSingleton<DisherManager>.Instance.TempListMySelf.Remove(mySelfResource);
            }

            Order idiotOrder = SceneSingleton<DisherManager>.Instance.GetOrder();
            
            order = idiotOrder;
            orderPriority = new Order(idiotOrder.listResourceDishes, idiotOrder.isMySelf);

            // Passing null makes the overlay images fully transparent instead of swapping their
            // sprite.
            cloudClient.FillingSpriteCloud(null);

            // Empties the costs of the old waiting tasks before FillingsTask rebuilds the task
            // list.
            foreach (var task in levelObject.GetArrayTaskState("ExpectationDishes"))
            {
                task.TaskCostsNew.Clear();
            }

            FillingsTask();
        }
    }
    
    private void AddTask(Task task)
        => levelObject.CurrentState.Tasks.Add(task);

    /// <summary>
    /// Runs through onOutMood when patience ends. A Grumbler halves every other client's mood. A
    /// Critic moves to "UniquelyAction_losse"; any other client goes to NextClient, which
    /// OnLevelObjectState turns into DestroyClient.
    /// </summary>
    private void GetOutMood()
    {
        if(name == "Client_Grumbler(Clone)")
        {
            var grumblerList = FindObjectsOfType<ClientIndicator>();

            foreach (var client in grumblerList)
            {
                if (client != cloudClient.ClientIndicator)
                {
                    client.HalfMood(); 
                }
            }
        }

        if(name == "Client_Critic(Clone)")
        {
            levelObject.CurrentStateName = "UniquelyAction_losse";
            return;
        }

        levelObject.CurrentStateName = nameNextClient;
    }
    
    /// <summary>
    /// Doubles both tip and dish pay for timeAction seconds; with overlapping calls, the first wait
    /// to finish resets the multiplier to 1.
    /// </summary>
    public void AbilitiesSpeedWorking(float timeAction)
    {
        bonusMoney = 2;
        StartCoroutine(ActionAbilities(timeAction));
    }

    private IEnumerator ActionAbilities(float timeAction)
    {
        yield return new WaitForSeconds(timeAction);
        bonusMoney = 1;
    }

    /// <summary>
    /// Drives setup and teardown from this client's own state changes. Entering ExpectationDishes
    /// builds the tasks; entering NextClient removes the client from priority tasks, destroys it
    /// and notifies ClientUI.
    /// </summary>
    private void OnLevelObjectState(LevelObjectEvent objectEvent)
    {
        if (objectEvent.Target != levelObject)
            return;
        
        if (objectEvent.Target.CurrentStateName == nameCurrentState)
        {
            nameCurrentState = string.Empty;
            FillingsTask();
        }
        else if (objectEvent.Target.CurrentStateName == nameNextClient)
        {
            nameNextClient = string.Empty;
            SceneSingleton<ClientManager>.Instance.RemoveClientlistToPriorityTask(this);
            DestroyClient();
            SceneSingleton<ClientUI>.Instance.WalkedClient();
        }
    }
    
    /// <summary>
    /// The tip is half the dish pay scaled by the indicator's Normalize value and rounded up; both
    /// are then multiplied by bonusMoney, and a Critic's tip by 5. For countMoney 10, Normalize 0.6
    /// and bonus 2: the tip is ceil(3) = 3, doubled to 6, pay is 20, and the total is 26, or 50 for
    /// a Critic.
    /// </summary>
    private void SetMoney()
    {
        // Returns once an earlier call has computed a positive tip.
        if (countTip > 0)
            return;
        
        boobBucks.Boom();
        
        countTip = Mathf.CeilToInt((float) countMoney * cloudClient.ClientIndicator.Normalize * 0.5f);
        countTip*= bonusMoney;
        countMoney*= bonusMoney;

        if(name == "Client_Critic(Clone)")
            countTip *= 5;

        SceneSingleton<MoneyUI>.Instance.SetMoneyText(countTip + countMoney);
        SceneSingleton<DishesUI>.Instance.SetDishes(countDishes);
        SceneSingleton<WaitTimeUI>.Instance.SetCurrentTimeClient(cloudClient.ClientIndicator.LeftTime);
    }

    /// <summary>
    /// Undoes InitClient and FillingsTask. It unsubscribes, cancels a takeaway cook task, lowers
    /// the level's client count, frees the ClientPoint, removes the object from TaskCheck and the
    /// context menu queue, and empties its waiting tasks before destroying the GameObject.
    /// </summary>
    private void DestroyClient()
    {
        cloudClient.ClientIndicator.onOutMood -= GetOutMood;

        SceneSingleton<EventManager>.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskCheck);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectState);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnPaymentState);

        if (mySelfResource != null)  
        {
            SceneSingleton<CookManager>.Instance.RemoveTask(mySelfResource);
            if (SceneSingleton<DisherManager>.Instance.TempListMySelf.Contains(mySelfResource))
                SceneSingleton<DisherManager>.Instance.TempListMySelf.Remove(mySelfResource);
        }
        
        var clientManager = SceneSingleton<ClientManager>.Instance;
        clientManager.CountClientLevel -= 1;
        clientPoint.isFull = false;
        SceneSingleton<TaskCheck>.Instance.ListMissLevelObject.Remove(levelObject);

        foreach (var task in levelObject.GetArrayTaskState("ExpectationDishes"))
        {
            task.TaskCostsNew.Clear();
        }

        SceneSingleton<ContextMenu>.Instance.RemoveLevelObjectQueue(levelObject);
        
        Destroy(gameObject);
    }

    public void StateNextClient()
        => levelObject.CurrentStateName = "NextClient";

    public void StatePayment()
        => levelObject.CurrentStateName = "Payment";
    
    /// <summary>
    /// Removes the listeners again for destruction paths that skip DestroyClient; the
    /// null-conditional tolerates a null EventManager instance.
    /// </summary>
    private void OnDestroy()
    {
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskCheck);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectState);
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnPaymentState);
    }
    
    [SerializeField]
    private Sprite forgotten;
    
}
