using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Producer.ResourceValueProducer;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Level;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Task = Belmera.Game.TaskManagement.Task;

namespace Game.Tests
{
    /// <summary>
    /// The small level the level jobs run in, built as a level scene holds it: the managers, the
    /// worker "Player", a plate that cooks steaks, a juice station, guest seats, the guest prefabs
    /// ClientManager picks from, the second cook who packs take-away orders, and navigation points
    /// on one line between them (x = -2 stock shelf, 0 player, 2 plate, 3 cooked steak, 4 juice,
    /// 5 packed order, 6 cook, 8/10/12 seats, 14 trash box). A test adds its guests, calls
    /// BuildLevel, then plays by clicks and the frame loop.
    /// </summary>
    public abstract class LevelBuilder : GameTest
    {
        protected const float Patience = 1000;

        protected readonly WorkerResource PlayerResource = NewResource<WorkerResource>("Player", 0);
        protected readonly Resource Steak = NewResource<Resource>("Steak", 4);
        protected readonly Resource Juice = NewResource<Resource>("Juice", 4);
        protected readonly Resource TakeAway = NewResource<Resource>("MySelf_1", 4);
        protected readonly Resource MoneyResource = NewResource<Resource>("Money", 0);
        protected readonly LevelConfig_Manual Config = ScriptableObject.CreateInstance<LevelConfig_Manual>();
        private readonly Dictionary<string, Client> _guestPrefabs = new Dictionary<string, Client>();

        protected LevelObject Player;
        protected LevelObject Plate;
        protected LevelObject JuiceStation;
        protected LevelObject Cook;
        protected LevelObject Shelf;
        protected LevelObject Trash;

        private readonly List<NavGraphPoint> _points = new List<NavGraphPoint>();
        private readonly List<ClientTask> _guestTasks = new List<ClientTask>();

        protected LevelBuilder()
        {
            Config.goal = Goal.money;
            Set(Config, "moneyStar", new[] { 10, 20, 30 });
            Set(Config, "levelwaitTimeStar", new[] { 10, 20, 30 });
            Set(Config, "dishesStar", new[] { 1, 2, 3 });
            var meals = new ResourceBelongsToGroup { gropResource = Group.meal };
            Set(meals, "lisResourceLevelGroup", new List<Resource> { Steak, Juice });
            Set(Config, "lisResourceLevel", new List<ResourceBelongsToGroup> { meals });
            Set(Config, "moneyResource", Blocks<TastySecretsPriceConfig>(10));
            Set(Config, "configSlots", Blocks<TastySecretsSlotsConfig>(2));
            Set(Config, "configSpeed", Blocks<TastySecretsSpeedWorkingConfig>(5));
            Set(Config, "listAudioData", new List<Belmera.Common.Audio.AudioData>());
            Set(Config, "listOrderConfig", new List<OrderConfig>());
            Set(Config, "tutorials", new List<Level.Tutorial.Tutorial>());
            foreach (var type in new[] { "Casual", "Critic", "Grumbler", "Humorist", "Idiot" })
            {
                _guestPrefabs[type] = GuestPrefab("Client_" + type);
            }
        }

        /// <summary>
        /// A guest of the type ("Casual", "Critic", ...) who sits down spawnTime seconds after the
        /// level starts and orders the dishes; the last one is taken away when takeAway is set.
        /// </summary>
        protected OrderConfig Guest(string type, float spawnTime, bool takeAway, params Resource[] dishes)
        {
            var order = new OrderConfig
            {
                order = new Order(new List<Resource> { PlayerResource }.Concat(dishes).ToList(), takeAway),
                spawnTime = spawnTime,
                wait = Patience,
                isCasual = type == "Casual",
                isCritic = type == "Critic",
                isGrumbler = type == "Grumbler",
                isHumorist = type == "Humorist",
                isIdiot = type == "Idiot"
            };
            Config.ListOrderConfig.Add(order);
            return order;
        }

        /// <summary>
        /// Creates the level as its scene does, and registers it as the active scene's content, so a
        /// reload of the scene builds it again.
        /// </summary>
        protected void BuildLevel()
        {
            Spawn<EventManager>();
            var map = Spawn<MetaMapManager>(("nameScene", new string[0]), ("listConfigRestaurant", new List<ConfigRestaurant>()),
                ("currentRestaurant", Add<MetaMapsLevel>("Restaurant")));
            map.CurrentRestaurant.ResourceLevel = NewResource<Resource>("Level_1_1", 0);
            Object.DontDestroyOnLoad(map.CurrentRestaurant.gameObject);
            map.SetConfig(null, Config);
            EngineLoop.RegisterScene(SceneManager.GetActiveScene().name, BuildScene);
            BuildScene();
        }

        private void BuildScene()
        {
            _points.Clear();
            Add<Camera>("Main Camera");
            if (EventManager.Instance == null)
            {
                Spawn<EventManager>();
            }

            Spawn<TestySecretsLevel>();
            Spawn<TaskManager>();
            Spawn<NavGraph>();
            foreach (var x in new[] { -2, 0, 2, 3, 4, 5, 6, 8, 10, 12, 14 })
            {
                Point(x).tag = x == -2 ? "StockPoint" : "NavPoint";
            }

            var dishPrefab = DishPrefab();
            Spawn<TaskCheck>(("listMissLevelObject", new List<LevelObject>()), ("listTaskClient", _guestTasks),
                ("listTaskCook", new List<Task> { NewTask(0.5f, "GetOrderWithYou"), NewTask(0.5f, "GetOrderWithYou") }));
            Spawn<MoneyUI>(("textMoney", Add<TextMeshProUGUI>("Money")));
            Spawn<TaskPanel>(("task", Add<TextMeshProUGUI>("Goal")));
            var starSprite = NewSprite("StarComplete");
            for (var i = 0; i < 3; i++)
            {
                Spawn<Star>(("starComplete", starSprite), ("startImage", Add<Image>("Star")));
            }

            Spawn<GoalIndicator>(("fillingImage", Add<Image>("GoalFilling")));
            Spawn<WaitTimeUI>();
            Spawn<ClientUI>(("countClientText", Add<TextMeshProUGUI>("Guests")));
            Spawn<DisherManager>(("playerResource", PlayerResource), ("listMySelf", new List<Resource>()), ("listResourceLevel", new List<Resource>()));
            var seats = new[] { 8, 10, 12 }.Select(x => Spawn<ClientPoint>(("point", Spot("Seat", x)))).ToList();
            Spawn<ClientManager>(("listClient", Enumerable.Repeat(_guestPrefabs["Casual"], 8).Concat(new[] { _guestPrefabs["Critic"], _guestPrefabs["Grumbler"], _guestPrefabs["Humorist"], _guestPrefabs["Idiot"] }).ToList()),
                ("listPointClient", seats));
            Spawn<GoalManager>(("panelGoal", Panel(false)), ("panelLose", Panel(true)));
            Spawn<DishesUI>();

            var cloud = Add<Image>("Cloud");
            cloud.gameObject.AddComponent<CloudResource>();
            var slots = Enumerable.Range(0, 3).Select(i => Inactive<CaseController>("Slot", cloud.transform)).ToList();
            slots.ForEach(slot => Set(slot, "image", slot.gameObject.AddComponent<Image>()));
            var dropIndicator = Inactive<DropManager>("DropIndicator");
            Set(dropIndicator, "timeFillig", 0.5f);
            Set(dropIndicator, "filling", Add<Image>("DropFilling"));
            Spawn<ResourceManager>(("cloud", cloud), ("dropManager", dropIndicator), ("listResourceDelivery", new List<Resource>()), ("listCaseImage", slots));

            var player = Begin("Player", 0);
            Player = NewLevelObject(player, "Idle", State("Idle"), State("Work"), State("Clean"), State("Drop"));
            With<WorkComponent>(player, ("_workerResource", PlayerResource), ("_workStateName", "Work"), ("_idleStateName", "Idle"));
            var runner = With<RunnerComponent>(player, ("_speed", 5f));
            With<NavGraphAgent>(player);
            With<ObjectProducerComponent>(player, ("_componentStates", new List<ObjectProducerComponentState>
            {
                ProducerState<ObjectProducerComponentState>("Drop", 0.1f, ("_nearestPointTag", "NavPoint"), ("_objects", new List<ProducedObjectDescription> { Description(SpillPrefab(), "Dirty") }))
            }));
            With<PlayerController>(player, ("runnerComponent", runner));
            new GameObject("PointCloud").transform.SetParent(player.transform);
            player.SetActive(true);

            Spawn<ContextMenu>();

            var plate = Begin("Plate", 2);
            Plate = Clickable(plate, "Idle", State("Idle", NewTask(0.5f, "CookingProduction_0")), State("CookingProduction_0"));
            With<ObjectProducerComponent>(plate, ("_componentStates", new List<ObjectProducerComponentState>
            {
                ProducerState<ObjectProducerComponentState>("CookingProduction_0", 1, ("_positions", new[] { PointAt(3).transform }),
                    ("_objects", new List<ProducedObjectDescription> { Description(dishPrefab, "Ready") }))
            }));
            With<Plate>(plate);
            plate.SetActive(true);

            JuiceStation = Station("Juice", 4, Juice);

            var cook = Begin("Cook", 6);
            Cook = Clickable(cook, "Idle", State("Idle"), State("GetOrderWithYou"), State("OnlyDishes"));
            var packedOrder = new List<ProducedObjectDescription> { Description(PackedOrderPrefab(), "Ready") };
            With<ObjectProducerComponent>(cook, ("_componentStates", new List<ObjectProducerComponentState>
            {
                ProducerState<ObjectProducerComponentState>("GetOrderWithYou", 1, ("_positions", new[] { PointAt(5).transform }), ("_objects", packedOrder))
            }));
            With<PlaceController>(cook, ("pointSpawn", new List<NavGraphPoint> { PointAt(5) }));
            With<CookManager>(cook, ("producedObjectDescriptions", packedOrder), ("nameStateMySelf", "GetOrderWithYou"));
            cook.SetActive(true);

            var shelf = Begin("WaitingArea", -2);
            var park = NewTask(0.3f, "AddResourceToPlayer");
            Shelf = Clickable(shelf, "Idle", State("Idle", park), State("AddResourceToPlayer", park));
            var parkedItem = new List<ProducedObjectDescription> { Description(ParkedItemPrefab(), "Ready") };
            With<ObjectProducerComponent>(shelf, ("_componentStates", new List<ObjectProducerComponentState>
            {
                ProducerState<ObjectProducerComponentState>("AddResourceToPlayer", 0.1f, ("_nearestPointTag", "StockPoint"), ("_objects", parkedItem))
            }));
            With<WaitingArea>(shelf, ("producedObjectDescriptions", parkedItem));
            shelf.SetActive(true);

            var trash = Begin("TrashBox", 14);
            Trash = Clickable(trash, "Idle", State("Idle", NewTask(0.3f, "Trash")), State("Trash"));
            With<TrashBox>(trash, ("nameState", "Trash"));
            trash.SetActive(true);
        }

        /// <summary>
        /// A station the worker pours from: each task on it gives the resource to the player.
        /// </summary>
        protected LevelObject Station(string name, float x, Resource resource)
        {
            var station = Begin(name, x);
            var task = NewTask(0.5f, "AddResource");
            var levelObject = Clickable(station, "Idle", State("Idle", task), State("AddResource", task));
            With<ResourceValueProducerComponent>(station, ("_componentStates", new List<ResourceValueProducerComponentState>
            {
                ProducerState<ResourceValueProducerComponentState>("AddResource", 0.1f, ("_resourceValues", new List<ResourceValue> { new ResourceValue(resource, 1) }))
            }));
            station.SetActive(true);
            return levelObject;
        }

        /// <summary>
        /// The guest of the given type sitting in the level, once it has sat down.
        /// </summary>
        protected static Client SeatedGuest(string type = "Casual") =>
            Object.FindObjectsOfType<Client>().FirstOrDefault(client => client.name == "Client_" + type + "(Clone)");

        protected static ClientIndicator PatienceOf(Client guest) => Get<ClientCloud>(guest, "cloudClient").ClientIndicator;

        /// <summary>
        /// Clicks the level objects one after another, as the player does.
        /// </summary>
        protected static void Click(params Component[] levelObjects)
        {
            foreach (var levelObject in levelObjects)
            {
                Xunit.Assert.True(EngineLoop.MouseClick(levelObject.gameObject), levelObject.name + " takes no click");
            }
        }

        /// <summary>
        /// The worker cooks a steak on the plate and picks it up.
        /// </summary>
        protected static void CookSteak()
        {
            Click(Object.FindObjectOfType<Plate>());
            Run(7);
            Click(Object.FindObjectOfType<PlateProducerObject>());
            Run(1);
        }

        /// <summary>
        /// The resources the player's cloud shows, slot by slot.
        /// </summary>
        protected static List<Resource> Carried() =>
            Get<List<CaseController>>(ResourceManager.Instance, "listCaseImage").Where(slot => slot.isActiveAndEnabled).Select(slot => slot.GetResource()).ToList();

        protected static Task NewTask(float duration, string targetStateName)
        {
            var task = ScriptableObject.CreateInstance<Task>();
            Set(task, "_duration", duration);
            Set(task, "_targetStateName", targetStateName);
            return task;
        }

        protected static T NewResource<T>(string name, int worlds) where T : Resource
        {
            var resource = ScriptableObject.CreateInstance<T>();
            resource.name = name;
            for (var i = 0; i < worlds; i++)
            {
                var world = new ResourceWorld();
                Set(world, "_sprites", NewSprite(name));
                resource.Worlds.Add(world);
            }

            return resource;
        }

        protected static Sprite NewSprite(string name)
        {
            var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            sprite.name = name;
            return sprite;
        }

        protected static LevelObjectState State(string name, params Task[] tasks)
        {
            var state = new LevelObjectState();
            Set(state, "_name", name);
            state.Tasks = tasks.ToList();
            return state;
        }

        protected static T ProducerState<T>(string levelObjectStateName, float time, params (string Field, object Value)[] fields) where T : BaseProducerComponentState, new()
        {
            var state = new T { Time = time };
            (state as ObjectProducerComponentState)?.SetTransform(new Transform[0]);
            Set(state, "_stateType", BaseProducerComponentStateType.OneTimeProducing);
            Set(state, "_levelObjectStateNames", new List<string> { levelObjectStateName });
            foreach (var (field, value) in fields)
            {
                Set(state, field, value);
            }

            return state;
        }

        protected static ProducedObjectDescription Description(GameObject prefab, string levelObjectStateName)
        {
            var description = new ProducedObjectDescription();
            Set(description, "_producedObject", prefab);
            Set(description, "_levelObjectStateName", levelObjectStateName);
            return description;
        }

        /// <summary>
        /// An inactive object at (x, 0), to be given its components before SetActive(true) wakes it.
        /// </summary>
        protected static GameObject Begin(string name, float x = 0, Transform parent = null)
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            gameObject.transform.SetParent(parent);
            gameObject.transform.position = new Vector3(x, 0, 0);
            return gameObject;
        }

        protected static T With<T>(GameObject gameObject, params (string Field, object Value)[] fields) where T : Component
        {
            var component = gameObject.AddComponent<T>();
            foreach (var (field, value) in fields)
            {
                Set(component, field, value);
            }

            return component;
        }

        protected static T Add<T>(string name, Transform parent, float x) where T : Component
        {
            var component = Add<T>(name, parent);
            component.transform.position = new Vector3(x, 0, 0);
            return component;
        }

        protected static LevelObject NewLevelObject(GameObject gameObject, string initialStateName, params LevelObjectState[] states) =>
            With<LevelObject>(gameObject, ("_states", states.ToList()), ("_initialStateName", initialStateName));

        /// <summary>
        /// A level object the player clicks to order its tasks.
        /// </summary>
        protected static LevelObject Clickable(GameObject gameObject, string initialStateName, params LevelObjectState[] states)
        {
            var levelObject = NewLevelObject(gameObject, initialStateName, states);
            With<PolygonCollider2D>(gameObject);
            With<WorkComponent>(gameObject);
            return levelObject;
        }

        protected NavGraphPoint Point(float x)
        {
            var point = Add<NavGraphPoint>("Point", null, x);
            if (_points.Count > 0)
            {
                point.Neighbours.Add(_points[_points.Count - 1]);
            }

            _points.Add(point);
            return point;
        }

        protected static Transform Spot(string name, float x)
        {
            var spot = new GameObject(name).transform;
            spot.position = new Vector3(x, 0, 0);
            return spot;
        }

        protected NavGraphPoint PointAt(float x) => _points.First(point => point.transform.position.x == x);

        private static T Inactive<T>(string name, Transform parent = null) where T : Component
        {
            var component = Add<T>(name, parent);
            component.gameObject.SetActive(false);
            return component;
        }

        /// <summary>
        /// The steak the plate cooks: clicking it hands it to the player and frees the plate.
        /// </summary>
        private GameObject DishPrefab()
        {
            var dish = EngineLoop.MakePrefab(new GameObject("Steak"));
            Clickable(dish, null, State("Ready", NewTask(0.3f, "AddResource")), State("AddResource"));
            With<ResourceValueProducerComponent>(dish, ("_componentStates", new List<ResourceValueProducerComponentState>
            {
                ProducerState<ResourceValueProducerComponentState>("AddResource", 0.1f, ("_resourceValues", new List<ResourceValue> { new ResourceValue(Steak, 1) }))
            }));
            With<PlateProducerObject>(dish);
            return dish;
        }

        /// <summary>
        /// What the player spills when the cloud stays full; cleaning it cheers every guest.
        /// </summary>
        private static GameObject SpillPrefab()
        {
            var spill = EngineLoop.MakePrefab(new GameObject("Drop"));
            Clickable(spill, null, State("Dirty", NewTask(1, "AddResource")), State("AddResource"));
            With<Drop>(spill);
            return spill;
        }

        /// <summary>
        /// An item parked on the stock shelf; clicking it hands the item back to the player.
        /// </summary>
        private static GameObject ParkedItemPrefab()
        {
            var item = EngineLoop.MakePrefab(new GameObject("StockItem"));
            Clickable(item, null, State("Ready", NewTask(0.3f, "AddResource")), State("AddResource"));
            With<SpriteRenderer>(item);
            With<ResourceValueProducerComponent>(item, ("_componentStates", new List<ResourceValueProducerComponentState>
            {
                ProducerState<ResourceValueProducerComponentState>("AddResource", 0.1f, ("_resourceValues", new List<ResourceValue>()))
            }));
            With<WaitingAreaGameObject>(item, ("listResourceValue", new List<ResourceValue>()));
            return item;
        }

        /// <summary>
        /// The box the cook packs a take-away order in; clicking it hands the order to the player.
        /// </summary>
        private static GameObject PackedOrderPrefab()
        {
            var box = EngineLoop.MakePrefab(new GameObject("1_Res_OrderWithYou"));
            Clickable(box, null, State("Ready", NewTask(0.3f, "AddResource")), State("AddResource"));
            With<SpriteRenderer>(box);
            With<ResourceValueProducerComponent>(box, ("_componentStates", new List<ResourceValueProducerComponentState>
            {
                ProducerState<ResourceValueProducerComponentState>("AddResource", 0.1f, ("_resourceValues", new List<ResourceValue>()))
            }));
            With<OrderWithYou>(box, ("nameState", "AddResource"));
            return box;
        }

        /// <summary>
        /// A guest prefab as ClientManager instantiates it: order bubble, patience meter, take-away
        /// indicator and money burst, and free tasks for its orders in TaskCheck.
        /// </summary>
        private Client GuestPrefab(string name)
        {
            var guest = EngineLoop.MakePrefab(new GameObject(name));
            Clickable(guest, "ExpectationDishes", State("ExpectationDishes"), State("Eat"), State("Payment"), State("NextClient"), State("UniquelyAction_losse"));
            var dishImages = Enumerable.Range(0, 4).Select(i => Add<Image>("Dish", guest.transform)).ToList();
            var coverImages = dishImages.Select(image => Add<Image>("Cover", image.transform)).ToList();
            var bonus = Add<Image>("Bonus", guest.transform);
            bonus.enabled = false;
            var indicator = With<ClientIndicator>(Add<Image>("Filling", guest.transform).gameObject, ("fillingBonusHumarist", bonus), ("increasePercentMood", 0.1f));
            Set(indicator, "filling", indicator.GetComponent<Image>());
            var takeAwayIndicator = With<DeliveryIndicator>(Add<Image>("TakeAway", guest.transform).gameObject, ("listResourceIndicator", new List<ResourceIndicator> { TakeAwayIndicator() }));
            Set(takeAwayIndicator, "indicator", takeAwayIndicator.GetComponent<Image>());
            var cloud = With<ClientCloud>(Add<Image>("Bubble", guest.transform).gameObject, ("clientIndicator", indicator),
                ("listImageDish", dishImages), ("listTempImageDish", coverImages), ("deliveryIndicator", takeAwayIndicator));
            Set(cloud, "cloud", cloud.GetComponent<Image>());
            var money = With<BoobBucks>(Add<Animator>("Bucks", guest.transform).gameObject, ("forceField", Add<SpriteRenderer>("ForceField", guest.transform).gameObject), ("listParticalSystem", new List<ParticleSystem>()));
            var client = With<Client>(guest, ("boobBucks", money), ("cloudClient", cloud), ("forgotten", NewSprite("Forgotten")),
                ("listSpriteMySelf", new List<Sprite> { NewSprite("Box_0"), NewSprite("Box_1") }));

            var clientTask = new ClientTask();
            Set(clientTask, "client", name);
            Set(clientTask, "taskClient", Enumerable.Range(0, 8).Select(i => NewTask(0.3f, null)).ToArray());
            _guestTasks.Add(clientTask);
            return client;
        }

        private ResourceIndicator TakeAwayIndicator()
        {
            var indicator = new ResourceIndicator();
            Set(indicator, "resource", TakeAway);
            Set(indicator, "spriteResource", TakeAway.Worlds[0].Sprites);
            return indicator;
        }

        /// <summary>
        /// The delivery truck with its tablet ("SelectButton" opens it, "DeliveryButton" orders,
        /// "Unload" pays): the drive takes 3 seconds and the open truck waits 5. The stations it
        /// restocks (DeliveryAllow) must exist before, as the tablet lists them when it wakes.
        /// </summary>
        protected static DeliveryManager DeliveryTruck()
        {
            var tablet = Begin("Tablet");
            With<SpriteRenderer>(tablet);
            With<DeliverySelect>(tablet);
            tablet.SetActive(true);

            var crate = EngineLoop.MakePrefab(new GameObject("Crate"));
            var crateImage = Add<Image>("CrateImage", crate.transform);
            var truck = Begin("Delivery");
            var delivery = With<DeliveryManager>(truck, ("selectBut", Add<Button>("SelectButton")), ("closeBut", Add<Button>("CloseButton")),
                ("deliveryBut", Add<Button>("DeliveryButton")), ("parentCase", Add<Image>("Slots").transform), ("deliveryCase", With<DeliveryCase>(crate, ("image", crateImage))),
                ("panelStartCar", new GameObject("PanelStartCar")), ("timeDelivery", 3f), ("slider", Add<Slider>("Road")), ("filling", Add<Image>("RoadFilling")),
                ("animatorDelivery", Add<Animator>("Truck")), ("parentDeliveryCasseBigCar", Add<Image>("Crates").transform), ("butUnload", Add<Button>("Unload")),
                ("textPriceButtonUnload", Add<TextMeshProUGUI>("UnloadPrice")), ("waitingTimeFillingToCloseBigCar", 5f), ("fillingCloseBigCar", Add<Image>("UnloadFilling")));
            truck.SetActive(true);
            return delivery;
        }

        /// <summary>
        /// The win or lose panel GoalManager shows when the last guest has gone.
        /// </summary>
        private GoalPanel Panel(bool isLoose)
        {
            var window = new GameObject("Window");
            window.SetActive(false);
            var starSprite = NewSprite("StarComplete");
            var stars = Enumerable.Range(0, 3).Select(i => With<Star>(Begin("PanelStar", 0, window.transform), ("starComplete", starSprite), ("startImage", Add<Image>("PanelStarImage")))).ToArray();
            foreach (var star in stars)
            {
                star.gameObject.SetActive(true);
            }

            return Spawn<GoalPanel>(("_window", window), ("resourceMoney", MoneyResource), ("isLoose", isLoose), ("textTotal", Add<TextMeshProUGUI>("Total")),
                ("starMain", stars), ("restart", Add<Button>("Restart")));
        }

        /// <summary>
        /// A config of every upgrade block of the type, each at upgrade 0 giving the value.
        /// </summary>
        private static T Blocks<T>(int value) where T : ScriptableObject
        {
            var config = ScriptableObject.CreateInstance<T>();
            foreach (var field in typeof(T).GetFields().Where(field => field.FieldType == typeof(BlockField)))
            {
                field.SetValue(config, new BlockField(0, new List<CostToPrice> { new CostToPrice { upgradeDo = value } }, NewResource<Resource>(typeof(T).Name + field.Name, 0)));
            }

            return config;
        }
    }
}
