/*
 * Runs a built level through simulated time and checks the pause menu, the three ability buttons,
 * a producer speed bonus, the win and lose panels, producer spawn positions and generated orders.
 * Most tests set config fields by name, call BuildLevel, advance time with Run and then assert on
 * fields read back through Get. Each test ends by asserting that EngineLoop logged no exception.
 * The helpers at the bottom build the ability buttons, a producing cook, a continuous speed bonus
 * and a map tile, and the tests then drive these objects.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.SceneManagement;
using Belmera.Game.Bonuses;
using Belmera.Game.Bonuses.LevelObjectBonuses;
using Belmera.Game.Bonuses.LevelObjectBonuses.Speed;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Producer;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Level;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameLevel = Belmera.Game.Level.Level;

namespace Game.Tests
{
    /// <summary>
    /// Set and Get address fields by their names as strings, so each name passed here must match a
    /// field of the game class it targets.
    /// </summary>
    public class LevelFlowTests : LevelBuilder
    {
        [Fact]
        public void PauseMenuPausesResumesOpensOnFocusLossAndRestartReloadsTheLevel()
        {
            BuildLevel();
            var menu = Spawn<LevelMenu>(("_window", new GameObject("Window")));
            var window = Get<GameObject>(menu, "_window");
            // The level gets 1.5 s before the menu is touched; after the restart the test waits
            // the same 1.5 s before it expects Started to be true again.
            Run(1.5f);

            menu.Show();
            Run(0.5f);
            Assert.True(GameLevel.Instance.Paused);
            Assert.True(window.activeSelf);

            menu.Close();
            Run(0.5f);
            Assert.False(GameLevel.Instance.Paused);
            Assert.False(window.activeSelf);

            // Losing application focus must open the same menu and pause the level, just as Show
            // does.
            EngineLoop.SetApplicationFocus(false);
            Run(0.5f);
            Assert.True(GameLevel.Instance.Paused);
            Assert.True(window.activeSelf);

            // The old level is kept so the test can see, after the restart, that it was destroyed
            // and replaced.
            var level = GameLevel.Instance;
            menu.Restart();
            Run(1.5f);
            // Unity's overloaded == reports destroyed objects as null, so both checks pass only if
            // the restart destroyed the old menu and level; GameLevel.Instance then refers to the
            // newly loaded level.
            Assert.True(menu == null);
            Assert.True(level == null);
            Assert.False(GameLevel.Instance.Paused);
            Assert.True(GameLevel.Instance.Started);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void ConfiguredAbilityButtonsShowAndQuickLikeABunnyDoublesAshleysSpeedForItsTimeThenCoolsDown()
        {
            // Only these two flags are switched on, so the money button must stay hidden while the
            // other two show.
            Set(Config, "quickLikeABunny", true);
            Set(Config, "turnUpTheHeat", true);
            BuildLevel();
            var quick = AbilityButton(AbilitiesGrop.QuickLikeABunny);
            var heat = AbilityButton(AbilitiesGrop.TurnUpTheHeat);
            var money = AbilityButton(AbilitiesGrop.MoneyMakeMoney);
            Spawn<AbilitiesManager>(("quickLikeABunny", quick.gameObject), ("turnUpTheHeat", heat.gameObject), ("moneyMakeMoney", money.gameObject));
            var runner = Player.GetComponent<RunnerComponent>();
            Run(2);
            Assert.True(quick.gameObject.activeSelf);
            Assert.True(heat.gameObject.activeSelf);
            Assert.False(money.gameObject.activeSelf);
            Assert.Equal(5f, Get<float>(runner, "_speed"));

            // AbilityButton gives each ability a 2 s action and a 3 s cooldown, and every later
            // wait below is measured against those two values.
            quick.OnPointerClick(null);
            Run(1);
            // The test is 1 s into the 2 s action here, so the runner's speed has doubled from 5
            // to 10 and the filling image is half full.
            Assert.Equal(10f, Get<float>(runner, "_speed"));
            // The precision argument of 1 compares the two values after rounding to one decimal
            // place, which leaves room for frame timing.
            Assert.Equal(0.5f, Get<Image>(quick.GetComponent<Abilities>(), "filling").fillAmount, 1);
            quick.OnPointerClick(null); // a second click while the ability runs does nothing
            Assert.Equal(10f, Get<float>(runner, "_speed"));

            // The test is now 2.5 s after the click: the 2 s action has ended, so the speed is
            // back at 5, and the 3 s cooldown has begun, so the button is not interactable and
            // ignores clicks.
            Run(1.5f);
            Assert.Equal(5f, Get<float>(runner, "_speed"));
            Assert.False(quick.interactable);
            quick.OnPointerClick(null);
            Assert.Equal(5f, Get<float>(runner, "_speed"));

            // The test is now 5.5 s after the click, past the 2 + 3 s the action and cooldown
            // need, so the button is interactable again and the filling is full.
            Run(3);
            Assert.True(quick.interactable);
            Assert.Equal(1f, Get<Image>(quick.GetComponent<Abilities>(), "filling").fillAmount);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void TurnUpTheHeatMakesTheStartedLevelsProducerFasterUntilTheContinuousBonusEnds()
        {
            BuildLevel();
            var kitchen = new GameObject("Kitchen").transform;
            var heat = AbilityButton(AbilitiesGrop.TurnUpTheHeat, SpeedBonus(Producer(kitchen)));
            heat.gameObject.SetActive(true);
            // The cook is itself a child of the kitchen, so one is subtracted to count only the
            // dishes, which the producer places under the kitchen.
            int Dishes() => kitchen.childCount - 1;
            Run(1.5f);
            Assert.True(GameLevel.Instance.Started);
            Assert.Equal(0, Dishes());
            // At 2.3 s the started level's one-per-second producer has made its first dish.
            Run(0.8f);
            Assert.Equal(1, Dishes());

            heat.OnPointerClick(null);
            // Clicking the button adds the bonus from SpeedBonus to the level, so exactly one such
            // bonus is active.
            Assert.Single(GameLevel.Instance.GetBonuses<ObjectProducerSpeedBonus>());
            // The 0.05 s beyond the bonus's 3 s duration lets the bonus end before the first count
            // is taken.
            Run(3.05f);
            // One is subtracted for the dish made before the click. The next count subtracts both
            // earlier counts, so each figure covers one 3 s window.
            var dishesWithBonus = Dishes() - 1;
            Assert.Empty(GameLevel.Instance.GetBonuses<ObjectProducerSpeedBonus>());
            Run(3);
            var dishesWithoutBonus = Dishes() - 1 - dishesWithBonus;

            // With a speed modifier of 2, the window with the bonus must yield at least two more
            // dishes than the same 3 s without it.
            Assert.True(dishesWithBonus >= dishesWithoutBonus + 2, dishesWithBonus + " dishes in 3 s with the bonus, " + dishesWithoutBonus + " without");
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void MoneyMakeMoneyDoublesWhatASeatedGuestPays()
        {
            // A single guest who orders one Steak; the win-panel test shows such a guest earning
            // $15.
            Guest("Casual", 0, false, Steak);
            BuildLevel();
            var money = AbilityButton(AbilitiesGrop.MoneyMakeMoney);
            money.gameObject.SetActive(true);
            Run(2);

            money.OnPointerClick(null);
            // The ability is clicked before the guest pays, so the payment is doubled: the $15
            // this order brings without the ability shows as 30.
            SeatedGuest().StatePayment();
            Run(1);

            Assert.Equal("30", Get<TextMeshProUGUI>(MoneyUI.Instance, "textMoney").text);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void WhenTheLastGuestLeavesTheWinPanelPausesTheLevelBanksStarsAndMoneyRestartsAndTheMapShowsTheStars()
        {
            // With the default star thresholds the $15 earned is enough for the first star, so the
            // level counts as won.
            LastGuestPaysAndLeaves();
            var panel = GoalPanelOf("panelGoal");
            Run(1);
            Assert.True(Get<GameObject>(panel, "_window").activeSelf);
            Assert.False(Get<GameObject>(GoalPanelOf("panelLose"), "_window").activeSelf);
            Assert.True(GameLevel.Instance.Paused);
            Assert.EndsWith("You earned $15", Get<TextMeshProUGUI>(panel, "textTotal").text);
            // A star counts as filled when its image has a sprite, and only the first of the three
            // may have one.
            Assert.Equal(new[] { true, false, false }, Get<Star[]>(panel, "starMain").Select(star => Get<Image>(star, "startImage").sprite != null));
            // The level's resource now holds the one star earned, and the money resource has been
            // banked alongside it.
            Assert.Equal(1, Profile.GetPersistentResourceCount("Level_1_1"));
            Assert.Equal(15, Profile.GetPersistentResourceCount("Money"));

            var level = GameLevel.Instance;
            Get<Button>(panel, "restart").OnPointerClick(null);
            Run(1.5f);
            Assert.True(level == null);
            Assert.True(GameLevel.Instance.Started);
            Assert.False(GameLevel.Instance.Paused);

            var tileStars = new List<Image>();
            // The callback builds a map tile for the current restaurant's level resource when that
            // scene loads, so the test can then see which of the tile's stars the map switches on.
            EngineLoop.RegisterScene("1_Panel_Level_Restaurant", () => tileStars = MapTile(MetaMapManager.Instance.CurrentRestaurant.ResourceLevel));
            SceneSwitcher.Instance.SwitchScene("1_Panel_Level_Restaurant");
            Run(1);
            // The star earned before the restart is still stored, so the map shows the first star
            // active and the other two hidden.
            Assert.Equal(new[] { true, false, false }, tileStars.Select(star => star.gameObject.activeSelf));
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void WithoutAStarTheLosePanelShowsAndTheMoneyIsBankedButNoStar()
        {
            // All three thresholds are above the 15 the guest pays, so no star is earned.
            Set(Config, "moneyStar", new[] { 20, 30, 40 });
            LastGuestPaysAndLeaves();
            Run(1);

            Assert.True(Get<GameObject>(GoalPanelOf("panelLose"), "_window").activeSelf);
            Assert.False(Get<GameObject>(GoalPanelOf("panelGoal"), "_window").activeSelf);
            Assert.True(GameLevel.Instance.Paused);
            // No star is stored for the level, but the 15 earned is still added to the money
            // resource.
            Assert.Equal(0, Profile.GetPersistentResourceCount("Level_1_1"));
            Assert.Equal(15, Profile.GetPersistentResourceCount("Money"));
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AProducerStateWithoutANearestPointSpawnsAtItsOwnPositionsAfterAStateWithOne()
        {
            BuildLevel();
            // The grill stands at x 7.5, so each spawn position checked below can be told apart
            // from the grill's own.
            var grill = Begin("Grill", 7.5f);
            var grillObject = NewLevelObject(grill, "Sear", State("Sear"), State("Serve"));
            // The first state finds its spawn point through the tag, while the second has a fixed
            // position at x 20 and no tag.
            With<ObjectProducerComponent>(grill, ("_componentStates", new List<ObjectProducerComponentState>
            {
                ProducerState<ObjectProducerComponentState>("Sear", 0.5f, ("_nearestPointTag", "NavPoint"),
                    ("_objects", new List<ProducedObjectDescription> { Description(EngineLoop.MakePrefab(new GameObject("Seared")), null) })),
                ProducerState<ObjectProducerComponentState>("Serve", 0.5f, ("_positions", new[] { Spot("Pass", 20) }),
                    ("_objects", new List<ProducedObjectDescription> { Description(EngineLoop.MakePrefab(new GameObject("Served")), null) }))
            }));
            grill.SetActive(true);
            Run(2);
            // The Seared clone appears at x 8, not at 7.5, so it was placed at the point found
            // through the tag.
            Assert.Equal(8, GameObject.Find("Seared(Clone)").transform.position.x);

            // Switching to the tagless state must spawn at that state's own listed position (x
            // 20), with no carry-over of the earlier state's tagged point.
            grillObject.CurrentStateName = "Serve";
            Run(1);
            Assert.Equal(20, GameObject.Find("Served(Clone)").transform.position.x);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AGeneratedOrderStandingInForOneWithARepeatedDishIsACopySoTakingOneAwayLeavesTheOther()
        {
            // This config and the manager setup around it give the order managers what they read
            // at start, without building a whole level.
            var config = ScriptableObject.CreateInstance<TastySecretsLevelConfig>();
            Set(config, "myself", 100f);
            Spawn<Belmera.Common.Events.EventManager>();
            Spawn<MetaMapManager>(("nameScene", new string[0]), ("listConfigRestaurant", new List<ConfigRestaurant>()),
                ("currentRestaurant", Add<MetaMapsLevel>("Restaurant"))).SetConfig(config, null);
            Spawn<TestySecretsLevel>();
            Spawn<ClientManager>(("countClientLevel", 2), ("listClient", new List<Client>()), ("listPointClient", new List<ClientPoint>()));
            // Three dishers and a level list holding the same resource three times; the self-order
            // list holds TakeAway.
            var dishes = Spawn<DisherManager>(("countDisher", 3), ("playerResource", PlayerResource), ("listMySelf", new List<Resource> { TakeAway }),
                ("listResourceLevel", new List<Resource> { Steak, Steak, Steak }));
            Run(1.5f);

            // GetOrder hands out an order marked isMySelf, and afterwards ListOrders holds exactly
            // one order.
            Assert.True(dishes.GetOrder().isMySelf);
            var other = Assert.Single(dishes.ListOrders);
            Assert.False(other.isMySelf);
            Assert.Equal(new Resource[] { PlayerResource, Steak }, other.listResourceDishes);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        /// <summary>
        /// The level's only guest pays 15 and leaves.
        /// </summary>
        private void LastGuestPaysAndLeaves()
        {
            Guest("Casual", 0, false, Steak);
            BuildLevel();
            // Two seconds let the level start and seat the guest; the payment then gets 1 s to be
            // processed before the guest is sent on.
            Run(2);
            var guest = SeatedGuest();
            guest.StatePayment();
            Run(1);
            guest.StateNextClient();
        }

        /// <summary>
        /// The GoalManager holds the win panel in panelGoal and the lose panel in panelLose; the
        /// field name picks which one is returned.
        /// </summary>
        private static GoalPanel GoalPanelOf(string field) => Get<GoalPanel>(Object.FindObjectOfType<GoalManager>(), field);

        /// <summary>
        /// A map tile of the level, as the restaurant map holds it; returns its three star images.
        /// </summary>
        private static List<Image> MapTile(Resource resourceLevel)
        {
            var tile = Begin("Level_1");
            tile.AddComponent<Image>();
            With<Button>(tile);
            // Three star images are children of the tile, each switched off, so that any star
            // showing afterwards was switched on by MetaMapsLevel.
            var stars = Enumerable.Range(0, 3).Select(i => Add<Image>("Star", tile.transform)).ToList();
            stars.ForEach(star => star.gameObject.SetActive(false));
            With<MetaMapsLevel>(tile, ("resourceLevel", resourceLevel), ("textNumberLevel", Add<TextMeshProUGUI>("Number", tile.transform)), ("listStar", stars));
            // The tile is activated only after all its fields are set.
            tile.SetActive(true);
            return stars;
        }

        private static Button AbilityButton(AbilitiesGrop grop, ObjectProducerSpeedBonus bonus = null)
        {
            var button = Begin(grop.ToString()).AddComponent<Button>();
            // A 2 s action and a 3 s cooldown, which the timings in the ability test rely on. The
            // bonus is null for abilities that need none.
            var ability = With<Abilities>(button.gameObject, ("timeAction", 2f), ("timeRestart", 3f), ("filling", Add<Image>("Filling", button.transform)),
                ("mainImage", button.gameObject.AddComponent<Image>()), ("objectProducerSpeedBonus", bonus));
            ability.grop = grop;
            return button;
        }

        /// <summary>
        /// A cook in the kitchen that turns out a dish every second once the level has started.
        /// </summary>
        private static GameObject Producer(Transform kitchen)
        {
            var cook = Begin("Cook", 0, kitchen);
            NewLevelObject(cook, "Idle", State("Idle"));
            // The state duration of 1 gives one dish per second, and the kitchen is the only spawn
            // position, so dishes become children of the kitchen that Dishes() counts.
            var state = ProducerState<ObjectProducerComponentState>("Idle", 1, ("_positions", new[] { kitchen }),
                ("_objects", new List<ProducedObjectDescription> { Description(EngineLoop.MakePrefab(new GameObject("Dish")), null) }));
            // In this state type the cook keeps producing without anything collecting the dishes,
            // so the count keeps rising.
            Set(state, "_stateType", BaseProducerComponentStateType.ContinuousProducingWithoutWaitGathering);
            With<ObjectProducerComponent>(cook, ("_componentStates", new List<ObjectProducerComponentState> { state }));
            cook.SetActive(true);
            return cook;
        }

        private static ObjectProducerSpeedBonus SpeedBonus(GameObject producer)
        {
            var statesList = new LevelObjectStatesList();
            // The bonus applies only while the target is in Idle, which is the cook's one state,
            // so it applies for the whole bonus.
            Set(statesList, "_stateNames", new List<string> { "Idle" });
            var affected = new AffectedLevelObject();
            Set(affected, "_targetGameObject", producer);
            Set(affected, "_levelObjectStatesList", statesList);
            var bonus = ScriptableObject.CreateInstance<ObjectProducerSpeedBonus>();
            Set(bonus, "_type", BonusType.Continuous);
            // The 3 s duration is why the bonus test waits 3.05 s before it expects the bonus to
            // be gone; the modifier of 2 doubles the producer's speed.
            Set(bonus, "_duration", 3f);
            Set(bonus, "_costs", new List<TaskCost>());
            Set(bonus, "_speedModifier", 2f);
            Set(bonus, "_affectedLevelObjects", new List<AffectedLevelObject> { affected });
            return bonus;
        }
    }
}
