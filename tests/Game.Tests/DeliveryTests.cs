/*
 * Tests of the delivery truck in a level built by LevelBuilder. The player taps the select button,
 * which pauses the level. The player then clicks a stock counter, orders from the tablet, waits
 * for the truck and unloads crates for the level's money. TruckArrivesWithACrateForTheEmptyPlate
 * drives this flow up to an open truck for the first two tests, which differ only in whether a
 * guest has paid. The third test orders for a cutting board that is still in use. Triggered reads
 * the animator's pending triggers, so the tests can check timings without playing animations.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Game.Resources;
using Level;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameLevel = Belmera.Game.Level.Level;

namespace Game.Tests
{
    public class DeliveryTests : LevelBuilder
    {
        [Fact]
        public void OrderedCratesPaidBeforeTheTruckLeavesRefillTheEmptyStationWithTheLevelsMoney()
        {
            // After a guest's payment of 15, the level can afford the crate that costs 10, so
            // Unload is enabled and shows that price.
            var (delivery, stock) = TruckArrivesWithACrateForTheEmptyPlate(true);
            var unload = FindButton("Unload");
            Assert.True(unload.interactable);
            Assert.Equal("10", Get<TextMeshProUGUI>(delivery, "textPriceButtonUnload").text);
            // A second guest paying while the truck is open recalculates the price.
            Object.FindObjectsOfType<Client>().OrderBy(guest => guest.transform.position.x).Last().StatePayment();
            Run(0.5f);

            // Unload is clicked first, then the truck closes and the tablet reopens. After that
            // the plate is back to Idle, its counter reads 1, and the money text reads 20.
            unload.OnPointerClick(null);
            delivery.CloseBigCar();
            delivery.OpenTablet();
            Run(1);

            Assert.Equal("Idle", Plate.CurrentStateName);
            Assert.Equal("1", Get<TextMeshProUGUI>(stock, "textCountResource").text);
            Assert.Equal("20", Get<TextMeshProUGUI>(MoneyUI.Instance, "textMoney").text);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void CratesTheLevelCannotPayForBeforeTheTruckLeavesAreLost()
        {
            // No guest pays, so the level has no money. Unload is disabled, its price is coloured
            // red, and a click on it changes nothing.
            var (delivery, stock) = TruckArrivesWithACrateForTheEmptyPlate(false);
            var unload = FindButton("Unload");
            Assert.False(unload.interactable);
            Assert.Equal(Color.red, Get<TextMeshProUGUI>(delivery, "textPriceButtonUnload").color);
            unload.OnPointerClick(null);
            // With an unpaid crate, the truck's CloseBigCar trigger is expected between 4.5 and
            // 5.1 seconds; the two Run calls bracket that moment.
            Run(4.5f);
            Assert.False(Triggered(delivery, "CloseBigCar"));

            Run(0.6f);
            Assert.True(Triggered(delivery, "CloseBigCar"));
            delivery.CloseBigCar();
            delivery.OpenTablet();
            Run(1);

            // Nothing was unloaded, so the crate slots are empty, the Unload button is hidden, and
            // the plate stays Empty with a count of 0.
            Assert.Equal(0, Get<Transform>(delivery, "parentDeliveryCasseBigCar").childCount);
            Assert.False(unload.gameObject.activeSelf);
            Assert.Equal("Empty", Plate.CurrentStateName);
            Assert.Equal("0", Get<TextMeshProUGUI>(stock, "textCountResource").text);
            Assert.Equal(0, MoneyUI.Instance.AllMoneyLevel);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void AStationRefilledWhileStillInUseStaysStockedWhenItIsDone()
        {
            BuildLevel();
            var board = Begin("Board", 1);
            // Each click starts a 0.3-second task. The tasks move the board from Idle to Cut, from
            // Cut to Slice, and from Slice back to Idle.
            var boardObject = Clickable(board, "Idle", State("Idle", NewTask(0.3f, "Cut")), State("Cut", NewTask(0.3f, "Slice")), State("Slice", NewTask(0.3f, "Idle")));
            var stock = Stock(board, Group.stock, null, "Cut", "Slice");
            board.SetActive(true);
            var delivery = DeliveryTruck();
            Run(2);
            Click(boardObject);
            Run(1.5f);
            Click(boardObject);
            Run(1.5f);
            // The counter starts at 1 and lists Cut and Slice. After two clicks it reads -1, one
            // unit less for each listed state.
            Assert.Equal("-1", Get<TextMeshProUGUI>(stock, "textCountResource").text);

            // The crate is ordered while the board is mid-use. The last click takes the board back
            // to Idle, and the refill is expected to leave the counter at 1.
            FindButton("SelectButton").OnPointerClick(null);
            Assert.True(EngineLoop.MouseClick(stock.gameObject));
            FindButton("DeliveryButton").OnPointerClick(null);
            Run(3.1f);
            delivery.CloseTablet();
            delivery.OpenBigCar();
            FindButton("Unload").OnPointerClick(null);
            delivery.CloseBigCar();
            delivery.OpenTablet();
            Click(boardObject);
            Run(1.5f);

            Assert.Equal("Idle", boardObject.CurrentStateName);
            Assert.Equal("1", Get<TextMeshProUGUI>(stock, "textCountResource").text);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        /// <summary>
        /// Looks up the trigger's hash in the animator's private set of pending triggers, which
        /// shows whether a trigger was set without any animation running.
        /// </summary>
        private static bool Triggered(DeliveryManager delivery, string trigger) =>
            Get<HashSet<int>>(Get<Animator>(delivery, "animatorDelivery"), "_triggers").Contains(Animator.StringToHash(trigger));

        private static Button FindButton(string name) => GameObject.Find(name).GetComponent<Button>();

        /// <summary>
        /// Builds the level with a stock counter of one steak on the plate and the delivery truck
        /// (two slots on its tablet), a steak costing 10 to unload, and two guests; when guestPays,
        /// the first guest pays 15 first. The player cooks and takes the plate's last steak, opens the tablet, picks the
        /// empty plate and orders; the truck arrives and opens.
        /// </summary>
        private (DeliveryManager, IndicatorResourceCount) TruckArrivesWithACrateForTheEmptyPlate(bool guestPays)
        {
            // The meal group gets a capacity config with one upgrade step and a capacity resource
            // that starts at 0.
            var capacity = ScriptableObject.CreateInstance<TastySecretsCapacityConfig>();
            capacity.blockMeal = new BlockField(0, new List<CostToPrice> { new CostToPrice { upgradeDo = 1 } }, NewResource<Resource>("MealCapacity", 0));
            // The crate price of 10 set here is the price the Unload button shows.
            Set(Config.MoneyResource.blockMeal, "cost", 10);
            Guest("Casual", 0, false, Steak);
            Guest("Casual", 0, false, Steak);
            BuildLevel();

            var stock = Stock(Plate.gameObject, Group.meal, capacity, "CookingProduction_0");
            var delivery = DeliveryTruck();

            Run(2);
            if (guestPays)
            {
                // The payment happens after the first two seconds, so SeatedGuest is called once
                // the guests have had time to arrive.
                SeatedGuest().StatePayment();
            }

            // Cooking takes the plate's only steak and leaves it Empty with a count of 0, the
            // state the tablet then orders for.
            CookSteak();
            Run(0.5f);
            Assert.Equal("Empty", Plate.CurrentStateName);
            Assert.Equal("0", Get<TextMeshProUGUI>(stock, "textCountResource").text);

            // The level is paused from the select tap until the order is placed. Clicking the
            // counter puts a crate sprite on a tablet slot.
            FindButton("SelectButton").OnPointerClick(null);
            Assert.True(GameLevel.Instance.Paused);
            Assert.True(EngineLoop.MouseClick(stock.gameObject));
            Assert.NotNull(Object.FindObjectsOfType<DeliveryCase>().First().ReceivedSprite);
            FindButton("DeliveryButton").OnPointerClick(null);
            Assert.False(GameLevel.Instance.Paused);
            // The CloseTablet trigger is expected between 2.5 and 3.1 seconds after the order. The
            // test then runs the tablet closing and the truck opening by hand.
            Run(2.5f);
            Assert.False(Triggered(delivery, "CloseTablet"));
            Run(0.6f);
            Assert.True(Triggered(delivery, "CloseTablet"));
            delivery.CloseTablet();
            delivery.OpenBigCar();
            return (delivery, stock);
        }

        /// <summary>
        /// A stock counter on the station, one use when full unless the group's capacity says
        /// otherwise, that the tablet can order a crate for.
        /// </summary>
        private static IndicatorResourceCount Stock(GameObject station, Group grop, TastySecretsCapacityConfig capacity, params string[] states)
        {
            // The counter is placed at the station's x position and parented under the station.
            var stockObject = Begin("Stock", station.transform.position.x, station.transform);
            // countResource gives it one unit to start. nameState lists the station states that
            // use stock, and grop puts the counter and its DeliveryAllow in the same group.
            var stock = With<IndicatorResourceCount>(stockObject, ("imageIndicator", Add<Image>("StockImage", stockObject.transform)),
                ("textCountResource", Add<TextMeshProUGUI>("StockCount", stockObject.transform)), ("notResource", new GameObject("NotResource")),
                ("grop", grop), ("capacityConfig", capacity), ("countResource", 1), ("nameState", states));
            // DeliveryAllow gets the station's sprite renderer, the crate sprite the tablet shows,
            // and the counter it refills.
            With<DeliveryAllow>(stockObject, ("spriteRenderer", With<SpriteRenderer>(stockObject, ("_sprite", NewSprite("Plate")))), ("deliverySprite", NewSprite("SteakCrate")), ("indicatorResourceCount", stock),
                ("grop", grop));
            With<Highlight>(stockObject);
            With<PolygonCollider2D>(stockObject);
            // The object is activated only after every component and field above has been set.
            stockObject.SetActive(true);
            return stock;
        }
    }
}
