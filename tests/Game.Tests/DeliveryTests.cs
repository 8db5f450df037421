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
            var (delivery, stock) = TruckArrivesWithACrateForTheEmptyPlate(true);
            var unload = FindButton("Unload");
            Assert.True(unload.interactable);
            Assert.Equal("10", Get<TextMeshProUGUI>(delivery, "textPriceButtonUnload").text);

            unload.OnPointerClick(null);
            delivery.CloseBigCar();
            delivery.OpenTablet();
            Run(1);

            Assert.Equal("Idle", Plate.CurrentStateName);
            Assert.Equal("1", Get<TextMeshProUGUI>(stock, "textCountResource").text);
            Assert.Equal("5", Get<TextMeshProUGUI>(MoneyUI.Instance, "textMoney").text);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        [Fact]
        public void CratesTheLevelCannotPayForBeforeTheTruckLeavesAreLost()
        {
            var (delivery, stock) = TruckArrivesWithACrateForTheEmptyPlate(false);
            var unload = FindButton("Unload");
            Assert.False(unload.interactable);
            Assert.Equal(Color.red, Get<TextMeshProUGUI>(delivery, "textPriceButtonUnload").color);
            unload.OnPointerClick(null);
            Run(4.5f);
            Assert.False(Triggered(delivery, "CloseBigCar"));

            Run(0.6f);
            Assert.True(Triggered(delivery, "CloseBigCar"));
            delivery.CloseBigCar();
            delivery.OpenTablet();
            Run(1);

            Assert.Equal(0, Get<Transform>(delivery, "parentDeliveryCasseBigCar").childCount);
            Assert.False(unload.gameObject.activeSelf);
            Assert.Equal("Empty", Plate.CurrentStateName);
            Assert.Equal("0", Get<TextMeshProUGUI>(stock, "textCountResource").text);
            Assert.Equal(0, MoneyUI.Instance.AllMoneyLevel);
            Assert.Empty(EngineLoop.LoggedExceptions);
        }

        private static bool Triggered(DeliveryManager delivery, string trigger) =>
            Get<HashSet<int>>(Get<Animator>(delivery, "animatorDelivery"), "_triggers").Contains(Animator.StringToHash(trigger));

        private static Button FindButton(string name) => GameObject.Find(name).GetComponent<Button>();

        /// <summary>
        /// Builds the level with a stock counter of one steak on the plate and the delivery truck
        /// (two slots on its tablet), a steak costing 10 to unload; when guestPays, a guest pays
        /// 15 first. The player cooks and takes the plate's last steak, opens the tablet, picks the
        /// empty plate and orders; the truck arrives and opens.
        /// </summary>
        private (DeliveryManager, IndicatorResourceCount) TruckArrivesWithACrateForTheEmptyPlate(bool guestPays)
        {
            var capacity = ScriptableObject.CreateInstance<TastySecretsCapacityConfig>();
            capacity.blockMeal = new BlockField(0, new List<CostToPrice> { new CostToPrice { upgradeDo = 1 } }, NewResource<Resource>("MealCapacity", 0));
            Set(Config.MoneyResource.blockMeal, "cost", 10);
            Guest("Casual", 0, false, Steak);
            BuildLevel();

            var stockObject = Begin("Stock", 2, Plate.transform);
            var stock = With<IndicatorResourceCount>(stockObject, ("imageIndicator", Add<Image>("StockImage", stockObject.transform)),
                ("textCountResource", Add<TextMeshProUGUI>("StockCount", stockObject.transform)), ("notResource", new GameObject("NotResource")),
                ("grop", Group.meal), ("capacityConfig", capacity), ("nameState", new[] { "CookingProduction_0" }));
            With<DeliveryAllow>(stockObject, ("spriteRenderer", With<SpriteRenderer>(stockObject, ("_sprite", NewSprite("Plate")))), ("deliverySprite", NewSprite("SteakCrate")), ("indicatorResourceCount", stock),
                ("grop", Group.meal));
            With<Highlight>(stockObject);
            With<PolygonCollider2D>(stockObject);
            stockObject.SetActive(true);

            var delivery = DeliveryTruck();

            Run(2);
            if (guestPays)
            {
                SeatedGuest().StatePayment();
            }

            CookSteak();
            Run(0.5f);
            Assert.Equal("Empty", Plate.CurrentStateName);
            Assert.Equal("0", Get<TextMeshProUGUI>(stock, "textCountResource").text);

            FindButton("SelectButton").OnPointerClick(null);
            Assert.True(GameLevel.Instance.Paused);
            Assert.True(EngineLoop.MouseClick(stock.gameObject));
            Assert.NotNull(Object.FindObjectsOfType<DeliveryCase>().First().ReceivedSprite);
            FindButton("DeliveryButton").OnPointerClick(null);
            Assert.False(GameLevel.Instance.Paused);
            Run(2.5f);
            Assert.False(Triggered(delivery, "CloseTablet"));
            Run(0.6f);
            Assert.True(Triggered(delivery, "CloseTablet"));
            delivery.CloseTablet();
            delivery.OpenBigCar();
            return (delivery, stock);
        }
    }
}
