/*
 * Asset that holds one BlockField per station whose working speed can be upgraded, for one
 * restaurant. Each pairs a cost, a resource key tracking the upgrade level, and prices per
 * upgrade.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Tasty-Secrets/SpeedWorkingConfig")]
public class TastySecretsSpeedWorkingConfig : ScriptableObject
{
    [SerializeField]
    public int restaurant;
    [SerializeField]
    public BlockField blockAshley;
    [SerializeField]
    public BlockField blockScottDishes;
    [SerializeField]
    public BlockField blockScottWithYou;
    [SerializeField]
    public BlockField blockBlender;
    [SerializeField]
    public BlockField blockDelivery;
    [SerializeField]
    public BlockField blockFreezer;
    [SerializeField]
    public BlockField blockPlate;   
}
