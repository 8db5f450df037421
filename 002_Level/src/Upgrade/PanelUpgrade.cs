/*
 * A window that maps an item group and an upgrade kind to the matching block of upgrade settings,
 * taken from four config assets set in the inspector. Showing it also dispatches a tutorial show
 * event with id 121. Instance is a static reference assigned in Start, so it stays null until the
 * panel has started. If several panels exist, it points to the last one that started.
 */
using Level.Tutorial;
using Belmera.Common.Events;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Upgrade
{
    public class PanelUpgrade : Window
    {
        public static PanelUpgrade Instance;

        [SerializeField] private TastySecretsPriceConfig priceConfig;
        [SerializeField] private TastySecretsCapacityConfig capacityConfig;
        [SerializeField] private TastySecretsSlotsConfig slotsConfig;
        [SerializeField] private TastySecretsSpeedWorkingConfig speedWorkingConfig;

        public override void Show()
        {
            base.Show();
            EventManager.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, 121));
        }

        void Start()
        {
            Instance = this;
        }

        /// <summary>
        /// Price exists for meal, mealAdditive, dish, dessert, dessertTopping, drink and
        /// drinkFreezer, and capacity for the first six of these. Slots exists for drinkFreezer,
        /// ashley, delivery, stock and plate, and speed for drink, drinkFreezer, ashley, scott,
        /// delivery and plate. The scott kind exists only for scott. Any other pair returns null.
        /// </summary>
        public BlockField CalculateUpgrade(Level.Group grop, GroupUpgrade gropUpgrade)
        {
            // An inner switch with no matching case breaks out to the final return null instead of
            // falling into the next group.
            switch (grop)
            {
                case Level.Group.meal:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.price: return priceConfig.blockMeal;
                        case GroupUpgrade.capacity: return capacityConfig.blockMeal;
                    }

                    break;
                case Level.Group.mealAdditive:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.price: return priceConfig.blockMealAdditive;
                        case GroupUpgrade.capacity: return capacityConfig.blockMealAdditive;
                    }

                    break;
                case Level.Group.dish:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.price: return priceConfig.blockDish;
                        case GroupUpgrade.capacity: return capacityConfig.blockDish;
                    }

                    break;
                case Level.Group.dessert:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.price: return priceConfig.blockDessert;
                        case GroupUpgrade.capacity: return capacityConfig.blockDessert;
                    }

                    break;
                case Level.Group.dessertTopping:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.price: return priceConfig.blockDessertTopping;
                        case GroupUpgrade.capacity: return capacityConfig.blockDessertTopping;
                    }

                    break;
                case Level.Group.drink:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.price: return priceConfig.blockDrink;
                        case GroupUpgrade.capacity: return capacityConfig.blockDrink;
                        // Drink speed reads the blender block of the speed config.
                        case GroupUpgrade.speed: return speedWorkingConfig.blockBlender;
                    }

                    break;
                case Level.Group.drinkFreezer:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.price: return priceConfig.blockDrinkFreezer;
                        // The freezer group has slots in place of capacity.
                        case GroupUpgrade.slots: return slotsConfig.blockFreezer;
                        case GroupUpgrade.speed: return speedWorkingConfig.blockFreezer;
                    }

                    break;
                case Level.Group.ashley:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.slots: return slotsConfig.blockAshley;
                        case GroupUpgrade.speed: return speedWorkingConfig.blockAshley;
                    }

                    break;
                case Level.Group.scott:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.speed: return speedWorkingConfig.blockScottWithYou;
                        // For scott, speed and the scott kind read two different blocks of the
                        // same speed config.
                        case GroupUpgrade.scott: return speedWorkingConfig.blockScottDishes;
                    }

                    break;
                case Level.Group.delivery:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.slots: return slotsConfig.blockDelivery;
                        case GroupUpgrade.speed: return speedWorkingConfig.blockDelivery;
                    }

                    break;
                case Level.Group.stock:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.slots: return slotsConfig.blockStock;
                    }

                    break;
                case Level.Group.plate:
                    switch (gropUpgrade)
                    {
                        case GroupUpgrade.slots: return slotsConfig.blockPlate;
                        case GroupUpgrade.speed: return speedWorkingConfig.blockPlate;
                    }

                    break;
            }

            // Reached by any unhandled pair, for example (stock, speed) or (ashley, price).
            return null;
        }
    }
}
