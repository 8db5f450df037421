/*
 * Asset that holds one BlockField per slot station for one restaurant, giving each a cost, a
 * resource key and upgrade prices.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Tasty-Secrets/SlotsConfig")]
public class TastySecretsSlotsConfig : ScriptableObject
{
    [SerializeField]
    public int restaurant;
    [SerializeField]
    public BlockField blockAshley;
    [SerializeField]
    public BlockField blockFreezer;
    [SerializeField]
    public BlockField blockStock;
    [SerializeField]
    public BlockField blockDelivery;
    [SerializeField]
    public BlockField blockPlate;
}
