/*
 * Builds and hands out customer orders for a level. Init reads the scene level's config and picks
 * one of two modes. With a TastySecretsLevelConfig it waits a second, copies the take-away and
 * hunger ratios, pads or trims the level resources to countDisher, and groups them into random
 * orders. With a LevelConfig_Manual it copies the configured orders in their listed sequence.
 * GetOrder removes and returns one order (the first in manual mode, a random one otherwise) and
 * may turn it into a take-away order; SetOrder puts an order back into the pool.
 */
using Level;
using Level.Tutorial;
using Belmera.Game.LevelObject;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class Order
{
    public List<Resource> listResourceDishes;
    public bool isMySelf;
    public Order(List<Resource> listResource, bool isMySelf)
    {
        // The given list is copied into a new one, because CalculateDishers reuses and clears one
        // temporary list for every order it builds.
        listResourceDishes = new List<Resource>();
        listResourceDishes.AddRange(listResource);
        this.isMySelf = isMySelf;
       
    }
   



}
public class DisherManager : SceneSingleton<DisherManager>
{
    [Header("Количества блюд на уровне")]
    [SerializeField] private int countDisher;

    [Header("Процент блюд с собой")]
    [SerializeField] private float mySelf;

    [Header("Среднее количество блюд в закзазе")]
    [SerializeField] private float hunger;

    [Header("Ресурс Player")]
    [SerializeField] private Resource playerResource;
    
    [Header("Ресурсы для заказа с собой")]
    [SerializeField] private List<Resource> listMySelf;

    [Header("Ресурсы которые доспупны нам на уровне")]
    [SerializeField] private List<Resource> listResourceLevel;

    [SerializeField] private List<Order> listOrders;

    private List<Resource> tempListMySelf;

    private TastySecretsLevelConfig config;

    private LevelConfig_Manual configManual;

    /// <summary>
    /// Only a setter; CalculateDishes pads or trims listResourceLevel until its length equals this
    /// value.
    /// </summary>
    public int CountDisher { set => countDisher = value; }

    /// <summary>
    /// Appends rather than replaces, so resources added before the delayed CalculateDishes runs are
    /// included in the orders.
    /// </summary>
    public List<Resource> ListResourceLevel { set => listResourceLevel.AddRange(value); }

    public List<Order> ListOrders => listOrders;

    /// <summary>
    /// Take-away resources already given out; GetOrder never hands the same one out twice.
    /// </summary>
    public List<Resource> TempListMySelf => tempListMySelf;
    protected override void Init()
    {
        listOrders = new List<Order>();
        tempListMySelf = new List<Resource>();
        Belmera.Game.Level.LevelConfig levelConfig = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        config = levelConfig as TastySecretsLevelConfig;
        configManual = levelConfig as LevelConfig_Manual;
        // The random mode is checked first; manual orders are loaded only when the config is not a
        // TastySecretsLevelConfig.
        if (config != null)
            StartCoroutine(ExpectationsInit());
        else
        if (configManual != null)
        {
            for (int i = 0; i < configManual.ListOrderConfig.Count; i++)
            {
                listOrders.Add(configManual.ListOrderConfig[i].order);
            }
        }
    }
    public Order GetOrder() //достать заказ
    {
        // Manual mode serves orders first in, first out; an empty list throws on index 0.
        if (configManual != null)
        {
            Order order1 = listOrders[0];
            listOrders.RemoveAt(0);
            return order1;
        }
        // Random.Range with ints excludes the upper bound, so any index of the list can be picked.
        Order order = listOrders[Random.Range(0, listOrders.Count)];
        listOrders.Remove(order);
        bool isMyself = false;
        // Every Client in the scene is checked, so at most one take-away client is created while
        // another is present.
        Client[] clients = FindObjectsOfType<Client>();
        foreach (Client client in clients)
            if (client.IsMySelf)
            {
                isMyself = true;
                break;
            }
        // Random.value is in 0..1, so with mySelf 0.3 about 30% of orders become take-away when no
        // take-away client exists.
        if (Random.value < mySelf && !isMyself)
        {
            order.isMySelf = true;
            Resource resource = null;
            // Picks again until it draws a take-away resource not yet in tempListMySelf.
            while (resource == null)
            {
                resource = listMySelf[Random.Range(0, listMySelf.Count)];
                if (tempListMySelf.Contains(resource))
                {
                    resource = null;
                }
                else
                {
                    tempListMySelf.Add(resource);
                }

            }
            // The Order itself is changed, so an order passed back through SetOrder keeps the
            // added resource and the flag.
            order.listResourceDishes.Add(resource);
        }
        return order;
    }
    public void SetOrder(Order order)
    {
        // Appended at the end, so in manual mode it is served after every order still waiting.
        listOrders.Add(order);
    }
    private IEnumerator ExpectationsInit()//ждем, когда триггер полностью инициализирутся и беерем вер сложности из конфига уровня
    {
        // After a one-second wait, the ratios and order building come from the config.
        yield return new WaitForSeconds(1f);
        mySelf = config.Myself;
        hunger = config.Hunger;
        CalculateDishes();
    }
    private void CalculateDishers()//поиск блюд для списка заказов
    {
        List<Resource> temp = new List<Resource>();
        temp.AddRange(listResourceLevel);
        List<Resource> tempOrderResource = new List<Resource>();
        // Counts the orders opened so far; one is opened for each client slot that ClientManager
        // reports.
        int startedOrders = 0;
        while (temp.Count > 0)
        {
            Resource resource = null;
            tempOrderResource.Clear();
            // Example with 2 client slots and resources A,B,C,D: two orders [player,X] and
            // [player,Y] are opened, and each remaining resource goes into a random order.
            if (SceneSingleton<ClientManager>.Instance.CountClientLevel > startedOrders)
            {
                resource = temp[Random.Range(0, temp.Count)];
                temp.Remove(resource);
                tempOrderResource.Add(playerResource);
                tempOrderResource.Add(resource);
                listOrders.Add(new Order(tempOrderResource, false));
                startedOrders++;
            }
            else
            {
                resource = temp[Random.Range(0, temp.Count)];
                temp.Remove(resource);

                // Only orders with at most three entries can take more, which caps an order at
                // four resources including the player resource.
                Order[] orders = listOrders.Where(dishes => dishes.listResourceDishes.Count < 4).ToArray();
                Order randomOrder = orders.Length > 0 ? orders[Random.Range(0, orders.Length)] : null;
                if (randomOrder == null)
                {
                    // When every order is full, the leftover resources are dropped.
                    break;
                }
                randomOrder.listResourceDishes.Add(resource);
            }

        }
        int removedOrders = listOrders.Count;
        for (int i = listOrders.Count - 1; i >= 0; i--)
        {
            // An order such as [player,A,A] has 2 distinct entries against a count of 3 and is
            // removed. Repeats can come from the padding in CalculateDishes.
            if (listOrders[i].listResourceDishes.Distinct().Count() < listOrders[i].listResourceDishes.Count)//проверка на одинаковые блюда в заказе
            {
                listOrders.Remove(listOrders[i]);
            }

        }
        // After this line, removedOrders holds the number of orders just removed.
        removedOrders -= listOrders.Count;
        // Each removed order is replaced by a copy of a random kept order, so the count stays the
        // same and no two entries share one Order object; if all were removed this throws.
        while (removedOrders > 0)
        {
            removedOrders -= 1;
            Order keptOrder = listOrders[Random.Range(0, listOrders.Count)];
            listOrders.Add(new Order(keptOrder.listResourceDishes, keptOrder.isMySelf));
        }
    }
    private void CalculateDishes()//проверяем, чтобы количество блюд на уровне соответствовало настройкам и запускаме расчет блюд
    {
        // Example: 3 resources with countDisher 5 gives two random repeats; 6 resources with
        // countDisher 4 loses two at random. An empty list with countDisher above zero throws on
        // the index.
        while (listResourceLevel.Count != countDisher)
        {
            if (listResourceLevel.Count < countDisher)
            {
                listResourceLevel.Add(listResourceLevel[Random.Range(0, listResourceLevel.Count)]);

            }
            else
            {
                listResourceLevel.Remove(listResourceLevel[Random.Range(0, listResourceLevel.Count)]);
            }

        }
        // Runs only after the count matches, so the orders are built from exactly countDisher
        // resources.
        CalculateDishers();
    }


}
