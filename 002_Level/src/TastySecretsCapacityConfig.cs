/*
 * Asset that holds one BlockField per food category. Each field pairs a cost, a resource key and
 * upgrade prices for that category.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Tasty-Secrets/CapacityConfig")]
public class TastySecretsCapacityConfig : ScriptableObject
{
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
}
