/*
 * Makes a delivery item on the level that, once enabled, hands its sprite to the delivery manager
 * on click and prices its own restock. Start disables the item and reads the unit cost for its
 * group from whichever of the two level config types is loaded. GetDifferenceToCost multiplies
 * that cost by the indicator's DifferenceMAxToValue result. A click marks the item selected until
 * ReturnStateSpriteRenderer clears the flag, so an item fills at most one case per selection
 * round.
 */
using System;
using Level;
using Level.Tutorial;
using Belmera.Common.Events;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DeliveryAllow : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Sprite deliverySprite;
    [SerializeField] private IndicatorResourceCount indicatorResourceCount;
    [SerializeField] private Group grop;
    [SerializeField] private int countMoneyDelivery;
    private int saveOrderInLayer;
    private bool isSelectDelivery;
    /// <summary>
    /// Shared by every instance: each accepted click on any item adds 10, so the third accepted
    /// click sends 30 with the tutorial event.
    /// </summary>
    private static int index;
    
    public Sprite DeliverySprite => deliverySprite;
    public IndicatorResourceCount IndicatorResourceCount => indicatorResourceCount;

    private void Start()
    {
        // Clicks are ignored until other code sets enabled back to true.
        enabled = false;
        CalculatePriceDelivery();
    }

    public int GetDifferenceToCost()
    {
        // Example: a unit cost of 5 and a DifferenceMAxToValue of 3 give 15, which the manager
        // adds into the unload price.
        return countMoneyDelivery * indicatorResourceCount.DifferenceMAxToValue();
    }
    
    public void CurrendSpriteRenderer()
    {
        // Must run before the sorting order is changed, so that ReturnStateSpriteRenderer can
        // restore the value saved here.
        saveOrderInLayer = spriteRenderer.sortingOrder;
    }

    public void ReturnStateSpriteRenderer()
    {
        spriteRenderer.sortingOrder = saveOrderInLayer;
        isSelectDelivery = false;
    }

    private void OnMouseDown()
    {
        // A selected item stays blocked until ReturnStateSpriteRenderer resets the flag.
        if (isSelectDelivery == true || enabled == false)
        {
            return;
        }
        
        // The manager puts the sprite into its first free case. The item is marked selected even
        // when no case is free.
        DeliveryManager.Instance.AddSpriteToCase(spriteRenderer.sprite, this);
        isSelectDelivery = true;
        index += 10;
        
        SceneSingleton<Belmera.Common.Events.EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, index));
    }

    private void CalculatePriceDelivery()
    {
        // The TastySecrets config is tried first. If neither cast matches, or the group has no
        // cost entry, the serialized countMoneyDelivery value is kept.
        var level = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;

        var tastyConfig = level as TastySecretsLevelConfig;

        var tastyManualConfog = level as LevelConfig_Manual;
        
        switch (grop)
        {
            case Group.meal:
                if (tastyConfig != null)
                {
                    countMoneyDelivery = tastyConfig.MoneyResource.blockMeal.Cost;
                    break;
                }

                if (tastyManualConfog != null)
                {
                    countMoneyDelivery = tastyManualConfog.MoneyResource.blockMeal.Cost;
                    break;
                }
                break;
            case Group.mealAdditive:
                if (tastyConfig != null)
                {
                    countMoneyDelivery = tastyConfig.MoneyResource.blockMealAdditive.Cost;
                    break;
                }
                
                if (tastyManualConfog != null)
                {
                    countMoneyDelivery = tastyManualConfog.MoneyResource.blockMealAdditive.Cost;
                    break;
                }
                break;
            case Group.dish:
                if (tastyConfig != null)
                {
                    countMoneyDelivery = tastyConfig.MoneyResource.blockDish.Cost;
                    break;
                }
                
                if (tastyManualConfog != null)
                {
                    countMoneyDelivery = tastyManualConfog.MoneyResource.blockDish.Cost;
                    break;
                }
                break;
            case Group.dessert:
                if (tastyConfig != null)
                {
                    countMoneyDelivery = tastyConfig.MoneyResource.blockDessert.Cost;
                    break;
                }
                
                if (tastyManualConfog != null)
                {
                    countMoneyDelivery = tastyManualConfog.MoneyResource.blockDessert.Cost;
                    break;
                }
                break;
            case Group.dessertTopping:
                if (tastyConfig != null)
                {
                    countMoneyDelivery = tastyConfig.MoneyResource.blockDessertTopping.Cost;
                    break;
                }

                if (tastyManualConfog != null)
                {
                    countMoneyDelivery = tastyManualConfog.MoneyResource.blockDessertTopping.Cost;
                    break;
                }
                break;
            case Group.drink:
                if (tastyConfig != null)
                {
                    countMoneyDelivery = tastyConfig.MoneyResource.blockDrink.Cost;
                    break;
                }

                if (tastyManualConfog != null)
                {
                    countMoneyDelivery = tastyManualConfog.MoneyResource.blockDrink.Cost;
                    break;
                }
                break;
            case Group.drinkFreezer:
            case Group.ashley:
            case Group.scott:
            case Group.delivery:
            case Group.stock:
            case Group.plate:
            case Group.scottDishes:
                break;
            // Reached only by a Group value not named in the cases above, in which case Start
            // throws.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
