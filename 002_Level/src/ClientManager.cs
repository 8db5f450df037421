/*
 * Spawns clients onto the client points of a level as a scene singleton. Init copies the point
 * list, reads the level config, hides points beyond the active table count and gathers the scene's
 * PriorityTaskAdditive objects. The first assignment to CountClientLevel starts one spawn
 * coroutine per client. Each coroutine waits for the previous one, then for its delay, then for a
 * free point. It then instantiates a client and hands it an order from DisherManager. A manual
 * config drives each spawn from its own order list; the other config uses a shared spawn time and
 * random client types.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belmera.Utils.Singleton;
using Belmera.Game.Level;
using System.Linq;

public class ClientManager : SceneSingleton<ClientManager>
{
    [Header("Количество клиентов на уровне")]
    [SerializeField]
    private int countClientLevel;
    [Header("Количетсво активных столов на уровне")]
    [SerializeField]
    private int countActivTable;

    [SerializeField]
    private List<Client> listClient; 
    [SerializeField]
    private List<ClientPoint> listPointClient;

    /// <summary>
    /// Clients currently spawned. An entry is removed again when its order's priority is cleared.
    /// </summary>
    private List<Client> tempListClients;
    /// <summary>
    /// Holds the most recently started spawn coroutine. The next coroutine yields on it, which
    /// chains the spawns in order.
    /// </summary>
    private Coroutine createClient;
    private Level.TastySecretsLevelConfig config;
    private LevelConfig_Manual configManual;
    [SerializeField]
    private List<PriorityTaskAdditive> priorityTaskAdditives;

    private List<OrderConfig> listOrderConfig;
    private float timeSpawn;

    /// <summary>
    /// Makes the CountClientLevel setter start spawning only once. Later assignments only change
    /// the count.
    /// </summary>
    private bool isSpawnStarted;
    private List<ClientPoint> tempListPointClient;

    public int CountClientLevel
    {
        get => countClientLevel;
        set
        {
            countClientLevel = value;
            if (!isSpawnStarted)
            {
                isSpawnStarted = true;
                InitClientSetValue();
            }
        }
    }
    public List<ClientPoint> ListPointClient { get => listPointClient; }

    protected override void Init()
    {        
        tempListPointClient = new List<ClientPoint>();
        tempListClients = new List<Client>();
        listOrderConfig = new List<OrderConfig>();
        ExpectationsInit();
        priorityTaskAdditives = new List<PriorityTaskAdditive>();
        priorityTaskAdditives.AddRange(FindObjectsOfType<PriorityTaskAdditive>());

        // Keeps the full, unfiltered list of points so ReturnClientPoint can rebuild
        // listPointClient after it has been cleared.
        tempListPointClient.AddRange(listPointClient);
    }

    /// <summary>
    /// Rebuilds the live list from the first count saved points. A count of 0 leaves it empty, and
    /// a count above the total keeps every point.
    /// </summary>
    public void ReturnClientPoint(int count)
    {
        listPointClient.Clear();
        for (int i = 0; i < tempListPointClient.Count; i++)
        {
            if(i >= count)
            {
                break;
            }
            listPointClient.Add(tempListPointClient[i]);
        }
    }

    public void RemoveClientlistToPriorityTask(Client client)
    {
        AddPriorityTaskAdditives(client.OrderPriority, false);
        tempListClients.Remove(client);
    }

    /// <summary>
    /// Index 0 of the dish list is skipped, so only the later dishes are flagged. Each of those
    /// dishes is passed to every additive whose Resource contains it.
    /// </summary>
    public void AddPriorityTaskAdditives(Order order, bool isPriority)
    {        
        for (int i = 0; i < order.listResourceDishes.Count; i++)
        {
            if(i != 0)
            {
                for (int j = 0; j < priorityTaskAdditives.Count; j++)
                {
                    if (priorityTaskAdditives[j].Resource.Contains(order.listResourceDishes[i]))
                    {
                        priorityTaskAdditives[j].PriorityTask(order.listResourceDishes[i], isPriority);
                    }
                }               
            }          
        }
    }

    /// <summary>
    /// Needs Level's config to be set before Init runs. If the config is neither known type,
    /// countActivTable keeps its serialized value.
    /// </summary>
    private void ExpectationsInit()
    {
        var configLevel = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
        config = configLevel as Level.TastySecretsLevelConfig;
        configManual = configLevel as LevelConfig_Manual;
        
     
        if (config != null)
        {
            timeSpawn = config.TimeSpawn;
            countActivTable = config.CountActivTables;                     
        }
        else if (configManual != null)
        {
            // A manual level opens one table per order entry, up to 5. The entries are also queued
            // in listOrderConfig, and InitClient consumes them from the front.
            countActivTable = Mathf.Clamp(configManual.ListOrderConfig.Count, 0, 5);
            listOrderConfig.AddRange(configManual.ListOrderConfig);
        }

        for (int i = 0; i < listPointClient.Count; i++)
        {
            // Points at index countActivTable or above are hidden. With 3 tables, indices 3 and up
            // are deactivated, and PointClient skips inactive points.
            if(i > countActivTable - 1)
            {
                listPointClient[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// For a manual level, ListOrderConfig must hold at least countClientLevel entries, because
    /// entry i supplies spawn i's delay and client prefab.
    /// </summary>
    private void InitClientSetValue()
    {
        for (int i = 0; i < countClientLevel; i++)
        {
            if (configManual != null)
            {
                timeSpawn = configManual.ListOrderConfig[i].spawnTime;
                createClient = StartCoroutine(CreationClent(timeSpawn, configManual.ListOrderConfig[i].client));
            }
            else if(config != null)
            {
                createClient = StartCoroutine(CreationClent(timeSpawn, null));
            }     
        }
    }

    private IEnumerator CreationClent(float timeSpawn, Client client)
    {
        // StartCoroutine runs this coroutine up to this line before createClient is reassigned, so
        // the field still points to the previous spawn. For the first spawn the field is null, and
        // the coroutine waits one frame.
        yield return createClient;
        yield return new WaitForSeconds(timeSpawn);
        yield return new WaitUntil(() => PointClient() != null);

        // Gives up on this spawn if no orders remain, after the delay and after a point has freed
        // up.
        if (DisherManager.Instance.ListOrders.Count < 1)
            yield break;
        InitClient(client);
    }

    private void InitClient(Client client)
    {
        ClientPoint pointClient = PointClient();
        Client _client = null;
        _client = ClientRandom(pointClient.transform, configManual != null, client);       
        float waitClient = 0;
        if(config != null)
        {
            waitClient = config.Wait;
        }
        else if(configManual != null)
        {
            // The front order entry is read here after ClientRandom has already used it to choose
            // the type, and only then removed. Both calls therefore see the same entry.
            var getOrderConfig = listOrderConfig.First();
            waitClient = getOrderConfig.wait;           
            listOrderConfig.Remove(getOrderConfig);
        }
        
        // The client receives its point, its order and its wait in seconds. It is then tracked so
        // its priority can be cleared later.
        _client.InitClient(pointClient, DisherManager.Instance.GetOrder(), waitClient);
        tempListClients.Add(_client);       
    }

    /// <summary>
    /// New clients are parented under the point and moved to the first sibling slot. listClient
    /// needs at least 12 prefabs: 0–7 casual, 8 critic, 9 grumbler, 10 humorist and 11 idiot.
    /// </summary>
    private Client ClientRandom(Transform clientParent, bool isManual, Client tempClientManual)
    {
        Client client = null;
       
        // An explicit prefab in the order entry takes precedence. Otherwise the first true flag is
        // used, checked in the order casual, humorist, grumbler, critic, idiot.
        if (isManual)
        {
            if(tempClientManual != null)
            {
                var newClient = Instantiate(tempClientManual, clientParent);
                newClient.transform.SetAsFirstSibling();
                return newClient;
            }
            else if (configManual.ListOrderConfig.Count > 0)
            {
                var getOrderConfig = listOrderConfig.First();
                if (getOrderConfig.isCasual)
                {
                    // The integer Random.Range excludes its maximum, so this picks among indices
                    // 0–7.
                    client = listClient[Random.Range(0, 8)];
                }
                else if (getOrderConfig.isHumorist)
                {
                    client = listClient[10];
                }
                else if (getOrderConfig.isGrumbler)
                {
                    client = listClient[9];
                }
                else if (getOrderConfig.isCritic)
                {
                    client = listClient[8];
                }
                else if (getOrderConfig.isIdiot)
                {
                    client = listClient[11];
                }

                var newClient = Instantiate(client, clientParent);
                newClient.transform.SetAsFirstSibling();
                return newClient;
            }                      
        }
      
        // Each check draws a fresh Random.value, so a later type only gets its chance after the
        // earlier checks fail. With a critic chance of 0.1 and a grumbler chance of 0.2, a
        // grumbler appears 0.9 × 0.2 = 18% of the time.
        if (Random.value < config.ProbabilityCritic)
        {
            client = listClient[8];           
        }
        else if (Random.value < config.ProbabilityGrumbler)
        {
            client = listClient[9];
        }
        else if(Random.value < config.ProbabilityHumorist)
        {
            client = listClient[10];
        }
        else if (Random.value < config.ProbabilityIdiot)
        {
            client = listClient[11];
        }
        else
        {
            client = listClient[Random.Range(0, 8)];
        }
        var _newClient = Instantiate(client, clientParent);
        _newClient.transform.SetAsFirstSibling();

        return _newClient;
    }
   
    /// <summary>
    /// Returns the first shown point that is not full, or null when every shown point is taken.
    /// </summary>
    private ClientPoint PointClient()
    {
        for (int i = 0; i < listPointClient.Count; i++)
        {
            if (!listPointClient[i].isFull && listPointClient[i].gameObject.activeSelf)
            {
                return listPointClient[i];
            }
        }
        return null;
    }  
}
