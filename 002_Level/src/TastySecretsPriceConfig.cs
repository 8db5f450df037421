/*
 * Asset that holds one BlockField per dish category, including the drink freezer, for one
 * restaurant. Each category gets a cost, a resource key whose profile count is the upgrade level,
 * and prices for each upgrade.
 */
using UnityEngine;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using Belmera.Common.Profiles;
using Profile;

[CreateAssetMenu(menuName = "Tasty-Secrets/PriceConfig")]
public class TastySecretsPriceConfig : ScriptableObject
{
    [SerializeField]
    public int restaurant; //В каком ресторане будет цена

    [SerializeField]
    public BlockField blockMeal;
    [SerializeField]
    public BlockField blockMealAdditive;
    [SerializeField]
    public BlockField blockDish;
    [SerializeField]
    public BlockField blockDessert;
    [SerializeField]
    public BlockField blockDessertTopping;
    [SerializeField]
    public BlockField blockDrink;
    [SerializeField]
    public BlockField blockDrinkFreezer;

}
