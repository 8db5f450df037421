/*
 * Plays the serving loop of a level from start to finish. Each test declares guests, Config
 * changes or extra stations through the inherited builder helpers, builds the level, advances
 * simulated time with Run, and drives play with Click. It then checks positions, state names, the
 * carried items, UI texts and private fields read through Get. Guest declarations and Config edits
 * come before BuildLevel. Component patches such as shelves, plate states and the grill come after
 * BuildLevel but before the first Run. Every test finishes by requiring that no exception was
 * logged during the simulated frames.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.SceneManagement;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ServingTests : LevelBuilder
    {
        [Fact]
        public void OneClickOnAStationWalksTheWorkerThereAndPutsItsResourceInTheCloud()
        {
            BuildLevel();
            Run(2);

            Click(JuiceStation);
            Run(3);

            Assert.Equal(4, Player.transform.position.x);
            Assert.Equal("AddResource", JuiceStation.CurrentStateName);
            Assert.Equal(new[] { Juice }, Carried());
            // The cloud image appearing is the visible sign that the worker carries something; the
            // trash test checks that it is hidden again once the carried list is empty.
            Assert.True(Get<Image>(ResourceManager.Instance, "cloud").enabled);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AGuestServedByClicksInTurnEatsPaysPricePlusTipAndEarnsAStar()
        {
            // Setting wait to 30 on the declared guest gives it enough patience to outlast the
            // cooking below; the fill starts between 0.9 and 1.
            Guest("Casual", 0, false, Steak).wait = 30;
            BuildLevel();
            Run(2);
            var guest = SeatedGuest();
            var cloud = Get<ClientCloud>(guest, "cloudClient");
            // The first image of the cloud's dish list is the order bubble, and it must show the
            // steak's world sprite until the guest is served.
            var bubble = Get<List<Image>>(cloud, "listImageDish")[0];
            Assert.True(bubble.isActiveAndEnabled);
            Assert.Equal(Steak.Worlds[0].Sprites, bubble.sprite);
            var patience = PatienceOf(guest);
            Assert.InRange(Get<Image>(patience, "filling").fillAmount, 0.9f, 1);

            Click(JuiceStation, JuiceStation); // the second click takes the juice off the queue
            CookSteak();
            // The juice station is back at Idle and only the steak is carried, so no queued juice
            // trip ran after cooking.
            Assert.Equal(3, Player.transform.position.x);
            Assert.Equal("Idle", JuiceStation.CurrentStateName);
            Assert.Equal(new[] { Steak }, Carried());
            Assert.Equal("Idle", Plate.CurrentStateName);

            // The patience timer is read just before serving. The check below allows it to drop by
            // at most 6 over the three seconds of walking and serving, and never to rise.
            var spent = Get<float>(patience, "time");
            Click(guest);
            Run(3);
            Assert.Empty(Carried());
            Assert.False(bubble.isActiveAndEnabled);
            Assert.Equal("Eat", guest.GetComponent<LevelObject>().CurrentStateName);
            Assert.InRange(Get<float>(patience, "time"), spent - 6, spent);

            // Payment is triggered directly instead of waiting for the guest to finish eating.
            guest.StatePayment();
            Run(2);
            // "15" is the total after this single guest's payment, so it follows from the steak
            // order's price and tip in this level setup.
            Assert.Equal("15", Get<TextMeshProUGUI>(MoneyUI.Instance, "textMoney").text);
            // A star counts as earned when its image has a sprite, so exactly one star must be
            // filled in.
            Assert.Equal(1, Object.FindObjectsOfType<Star>().Count(star => Get<Image>(star, "startImage").sprite != null));
            guest.StateNextClient();
            Run(1);
            // The guest is destroyed after StateNextClient, and Unity's overloaded == reports a
            // destroyed object as null, so == is used here rather than Assert.Null.
            Assert.True(guest == null);
            // This reads the event manager's private listener table. A Client still subscribed to
            // LevelObjectEvent after leaving would be a delegate targeting a destroyed object.
            var listeners = Get<Dictionary<System.Type, System.Delegate>>(EventManager.Instance, "_listeners");
            Assert.DoesNotContain(listeners[typeof(LevelObjectEvent)].GetInvocationList(), listener => listener.Target is Client);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AnOrderOfTheSameDishTwiceIsServedByBringingTwoOfIt()
        {
            Guest("Casual", 0, false, Juice, Juice);
            BuildLevel();
            Run(2);
            // Each click spaced 1.5 s apart yields one juice. A single click on the guest then
            // takes both, which is why the carried list is empty afterwards.
            Click(JuiceStation);
            Run(1.5f);
            Click(JuiceStation);
            Run(1.5f);

            var guest = SeatedGuest();
            Click(guest);
            Run(3);
            Assert.Empty(Carried());
            Assert.Equal("Eat", guest.GetComponent<LevelObject>().CurrentStateName);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AGuestsAdditiveMovesItsStationTaskToTheFrontOnceUntilTheGuestLeaves()
        {
            var sauce = NewResource<Resource>("Sauce2", 4);
            Guest("Casual", 0, false, sauce);
            // Three tasks that do nothing beyond taking 0.3 s, named Sauce_1 to Sauce_3 so a
            // reordering is visible when the arrays are compared.
            var tasks = Enumerable.Range(1, 3).Select(i =>
            {
                var task = NewTask(0.3f, null);
                task.name = "Sauce_" + i;
                return task;
            }).ToList();
            var station = Begin("SauceStation", 16);
            var sauceStation = NewLevelObject(station, "Idle", State("Idle", tasks.ToArray()));
            // The additive component is given the guest's sauce resource, tying the reordering
            // below to that guest's order.
            With<PriorityTaskAdditive>(station, ("resource", new[] { sauce }));
            station.SetActive(true);
            BuildLevel();
            Run(2);
            // With the guest seated, only the second task is moved to the front and the other two
            // keep their relative order, for example [2, 1, 3].
            Assert.Equal(new[] { tasks[1], tasks[0], tasks[2] }, sauceStation.GetArrayTaskState("Idle"));

            SeatedGuest().StateNextClient();
            Run(1);
            // Once the guest has left, the Idle array must equal the original order again, so the
            // move is undone rather than left in place.
            Assert.Equal(tasks, sauceStation.GetArrayTaskState("Idle"));
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AGuestArrivingWhileEveryTableInUseIsTakenWaitsForOneToFree()
        {
            BuildLevel();
            // A fresh level config is filled by copying the listed fields from the built Config
            // through reflection. The goal, star counts, hunger, wait, a 2 s spawn interval and a
            // single active table then overwrite the copy.
            var generated = ScriptableObject.CreateInstance<Level.TastySecretsLevelConfig>();
            foreach (var field in new[] { "moneyStar", "levelwaitTimeStar", "lisResourceLevel", "moneyResource", "configSlots", "configSpeed", "listAudioData", "tutorials" })
            {
                Set(generated, field, Get<object>(Config, field));
            }

            generated.goal = Level.Goal.dishes;
            Set(generated, "dishesStar", new[] { 2, 2, 2 });
            Set(generated, "hunger", 1f);
            Set(generated, "wait", Patience);
            Set(generated, "timeSpawn", 2f);
            Set(generated, "countActivTables", 1);
            // The new config only takes effect when the active scene is reloaded, so the level is
            // rebuilt before time advances.
            MetaMapManager.Instance.SetConfig(generated, null);
            SceneSwitcher.Instance.SwitchScene(SceneManager.GetActiveScene().name);
            Run(8);
            // With one active table, the first spawned guest sits at x = 8.
            Assert.Equal(8, SeatedGuest().transform.position.x);

            SeatedGuest().StateNextClient();
            Run(3);
            // The next guest, who had been waiting, takes the same seat at x = 8 only after the
            // first one leaves.
            Assert.Equal(8, SeatedGuest().transform.position.x);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Theory]
        [InlineData(Level.Goal.dishes, 1)]
        [InlineData(Level.Goal.levelWaitTime, 3)]
        public void ADishesGoalCountsServedDishesAndAWaitGoalTheGuestsTimeLeft(Level.Goal goal, int stars)
        {
            // The goal must be set before BuildLevel. With a dishes goal, one served dish earns
            // one star. With a wait goal, the guest's remaining time earns three, by the
            // thresholds already in Config.
            Config.goal = goal;
            Guest("Casual", 0, false, Juice);
            BuildLevel();
            Run(2);
            Click(JuiceStation);
            Run(2);
            Click(SeatedGuest());
            Run(2);
            SeatedGuest().StatePayment();
            Run(4);
            Assert.Equal(stars, GoalIndicator.Instance.CountStar);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Theory]
        [InlineData(20, 31, 2f, 2)]
        [InlineData(20, 28, 2f, 3)] // the second payment crosses 20 and 28 at once
        [InlineData(20, 31, 0f, 2)] // both guests pay in the same frame
        [InlineData(10, 15, 0.2f, 3)] // the first payment earns all three stars while the second waits
        public void EachMoneyStarWaitsForItsOwnThresholdOfTheLevelTotal(int secondStar, int thirdStar, float betweenPayments, int stars)
        {
            // Star thresholds are 5, then the row's second and third values, checked against the
            // level total of 30. With (20, 31) that total passes 5 and 20 but not 31, giving 2
            // stars. With (20, 28) it passes all three.
            Set(Config, "moneyStar", new[] { 5, secondStar, thirdStar });
            Guest("Casual", 0, false, Juice);
            Guest("Casual", 0, false, Juice);
            BuildLevel();
            Run(2);
            // Both guests order the same, so the unspecified order FindObjectsOfType returns them
            // in does not change the total.
            foreach (var guest in Object.FindObjectsOfType<Client>())
            {
                guest.StatePayment();
                Run(betweenPayments);
            }

            // Two further seconds pass after the last payment before the money text and star count
            // are read.
            Run(2);

            Assert.Equal("30", Get<TextMeshProUGUI>(MoneyUI.Instance, "textMoney").text);
            Assert.Equal(stars, GoalIndicator.Instance.CountStar);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void ATakeAwayOrderPackedByTheCookAndCarriedToTheGuestSendsItAwaySatisfied()
        {
            // This guest's order lists the steak and the TakeAway item, and the cloud shows the
            // box sprite and a delivery indicator instead of a plain dish bubble.
            Guest("Casual", 0, true, Steak, TakeAway);
            BuildLevel();
            Run(2);
            var guest = SeatedGuest();
            var cloud = Get<ClientCloud>(guest, "cloudClient");
            Assert.Equal("Box_1", cloud.Cloud.sprite.name);
            Assert.Equal(TakeAway.Worlds[0].Sprites, Get<Image>(cloud.DeliveryIndicator, "indicator").sprite);

            CookSteak();
            // Clicking the cook after cooking hands the steak over, so nothing is carried until
            // the packed OrderWithYou object is clicked.
            Click(Cook);
            Run(8);
            Assert.Empty(Carried());
            Click(Object.FindObjectOfType<OrderWithYou>());
            Run(1);
            Assert.Equal(new[] { TakeAway }, Carried());

            Click(guest);
            Run(3);
            Assert.Empty(Carried());
            // Serving the take-away hides the whole cloud, not just the dish image.
            Assert.False(cloud.Cloud.enabled);
            Assert.Equal("Eat", guest.GetComponent<LevelObject>().CurrentStateName);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AnItemParkedOnTheStockShelfIsTakenBackByClickingIt()
        {
            BuildLevel();
            Run(2);
            Click(JuiceStation);
            Run(2);

            // Parking moves the juice off the worker onto the shelf's item at x = -2. The shelf's
            // collider is disabled while it holds something and enabled again once the item is
            // taken back.
            Click(Shelf);
            Run(2);
            Assert.Empty(Carried());
            var item = Object.FindObjectOfType<WaitingAreaGameObject>();
            Assert.Equal(-2, item.transform.position.x);
            Assert.Equal(Juice.Worlds[0].Sprites, item.GetComponent<SpriteRenderer>().sprite);
            Assert.False(Shelf.GetComponent<PolygonCollider2D>().enabled);

            Click(item);
            Run(2);
            Assert.Equal(new[] { Juice }, Carried());
            Assert.True(Shelf.GetComponent<PolygonCollider2D>().enabled);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AnItemParkedOnAShelfHoldsWhatWasParkedThereThoughAnotherShelfStillHoldsItsWaitingPoint()
        {
            BuildLevel();
            // The extra shelves reuse the main shelf's produced-object list, and the main shelf's
            // waiting point is moved to x = -2. Which item each shelf parks can then only come
            // from where it was parked, not from a different description.
            var item = Get<List<ProducedObjectDescription>>(Shelf.GetComponent<WaitingArea>(), "producedObjectDescriptions");
            Set(Shelf.GetComponent<WaitingArea>(), "pointWaiting", PointAt(-2));
            var second = ShelfAt(16, item);
            var third = ShelfAt(18, item);
            Run(2);
            CookSteak();
            // The steak is parked on the shelf at x = 16 and the juice on the one at x = 18.
            Click(second);
            Run(4);
            Click(JuiceStation);
            Run(4);
            Click(third);
            Run(4);
            Assert.Empty(Carried());

            // Single fails unless exactly one parked item stands at x = 18. Clicking it must
            // return the juice, not the steak parked at 16.
            Click(Object.FindObjectsOfType<WaitingAreaGameObject>().Single(parked => parked.transform.position.x == 18));
            Run(2);
            Assert.Equal(new[] { Juice }, Carried());
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void BothSteaksOfAPlateThatCooksTwoAreHandedOverAfterTheirBurnTimerRunsOut()
        {
            BuildLevel();
            // The plate's first producer state gets its steak description twice, so one cooking
            // run makes two steaks.
            var cooking = Get<List<ObjectProducerComponentState>>(Plate.GetComponent<ObjectProducerComponent>(), "_componentStates")[0];
            var steak = cooking.Objects.First();
            Set(cooking, "_objects", new List<ProducedObjectDescription> { steak, steak });
            // Each steak prefab gets its own producer whose Ready state spawns a Burnt object at x
            // = 3 after 2 s. The Burnt clone found below proves the burn timer ran.
            With<ObjectProducerComponent>(steak.ProducedObject, ("_componentStates", new List<ObjectProducerComponentState>
            {
                ProducerState<ObjectProducerComponentState>("Ready", 2, ("_positions", new[] { PointAt(3).transform }),
                    ("_objects", new List<ProducedObjectDescription> { Description(EngineLoop.MakePrefab(new GameObject("Burnt")), null) }))
            }));
            Run(2);
            Click(Plate);
            Run(10);
            Assert.NotNull(GameObject.Find("Burnt(Clone)"));

            // Every plate product is clicked in one call, and both steaks must end up carried with
            // the plate back at Idle.
            Click(Object.FindObjectsOfType<PlateProducerObject>());
            Run(2);
            Assert.Equal(new[] { Steak, Steak }, Carried());
            Assert.Equal("Idle", Plate.CurrentStateName);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void ACloudLeftFullDropsAnItemCancelsTheTasksAndCleaningTheSpillCheersEveryGuest()
        {
            Guest("Casual", 0, false, Steak);
            BuildLevel();
            Run(2);
            Click(JuiceStation);
            Run(1.5f);
            Click(JuiceStation);
            Run(1.5f);

            var guest = SeatedGuest();
            // The juice station and then the guest are queued while the worker already carries two
            // juices. The guest ordered steak, so it stays in ExpectationDishes.
            Click(JuiceStation, guest);
            Run(2);
            // The task list and the context queue are both emptied, and a Drop appears at the
            // player's TempPoint, which is deactivated while the spill lies there.
            Assert.Empty(TaskManager.Instance.GetTaskList());
            Assert.Empty(ContextMenu.Instance.LevelObjectsQueue);
            Assert.InRange(Player.transform.position.x, 5, 7);
            Assert.Equal("ExpectationDishes", guest.GetComponent<LevelObject>().CurrentStateName);
            Assert.Equal(new[] { Juice, Juice }, Carried());
            var spill = Object.FindObjectOfType<Drop>();
            var spillPoint = PlayerController.Instance.TempPoint;
            Assert.Equal(spillPoint.transform.position, spill.transform.position);
            Assert.False(spillPoint.gameObject.activeSelf);

            var patience = PatienceOf(guest);
            var patienceLeft = patience.LeftTime;
            Click(spill);
            Run(2);
            Assert.Equal("AddResource", spill.GetComponent<LevelObject>().CurrentStateName);
            // Cleaning the spill raises the guest's remaining patience by 390 to 400. It also puts
            // the player back to Idle and reactivates the TempPoint.
            Assert.InRange(patience.LeftTime - patienceLeft, 390, 400);
            Assert.Equal("Idle", Player.CurrentStateName);
            Assert.True(spillPoint.gameObject.activeSelf);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void TheTrashBoxTakesBurntItemsAndWithNoneEmptiesTheWholeCloud()
        {
            BuildLevel();
            // An extra station at x = 0 that produces a burnt steak, so the worker can carry a
            // burnt item alongside the juice.
            var grill = Station("Grill", 0, NewResource<Resource>("Burnt_Steak", 4));
            Run(2);
            Click(JuiceStation);
            Run(1.5f);
            Click(grill);
            Run(2);
            Assert.Equal(2, Carried().Count);

            // With a burnt item carried, the trash removes only that item and the juice stays.
            Click(Trash);
            Run(4);
            Assert.Equal(new[] { Juice }, Carried());
            Assert.Equal("Idle", Trash.CurrentStateName);

            // With no burnt item left, the trash empties every carried item and the cloud image is
            // hidden.
            Click(Trash);
            Run(1);
            Assert.Empty(Carried());
            Assert.False(Get<Image>(ResourceManager.Instance, "cloud").enabled);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        /// <summary>
        /// A further stock shelf, next to its own waiting point, that parks the same item.
        /// </summary>
        private LevelObject ShelfAt(float x, List<ProducedObjectDescription> item)
        {
            // The point is tagged StockPoint so the producer's nearest-point search below places
            // the parked item at this shelf's own point.
            Point(x).tag = "StockPoint";
            var shelf = Begin("WaitingArea", x);
            var park = NewTask(0.3f, "AddResourceToPlayer");
            // The same 0.3 s task leads from Idle into AddResourceToPlayer, where the producer
            // spawns the item 0.1 s in.
            var levelObject = Clickable(shelf, "Idle", State("Idle", park), State("AddResourceToPlayer", park));
            With<ObjectProducerComponent>(shelf, ("_componentStates", new List<ObjectProducerComponentState>
            {
                ProducerState<ObjectProducerComponentState>("AddResourceToPlayer", 0.1f, ("_nearestPointTag", "StockPoint"), ("_objects", item))
            }));
            With<WaitingArea>(shelf, ("producedObjectDescriptions", item));
            // The shelf is activated only after every component field is set, so Awake and
            // OnEnable see the configured values.
            shelf.SetActive(true);
            return levelObject;
        }
    }
}
