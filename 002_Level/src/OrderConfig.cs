/*
 * Describes one scripted client: its order, spawn delay, patience wait, an optional explicit
 * prefab and type flags used when no prefab is set.
 */
using System;

[Serializable]
public class OrderConfig
{
    public Order order;    
    public float spawnTime;
    public float wait;
    public bool isCasual;
    public Client client;

    public bool isHumorist;
    public bool isGrumbler;
    public bool isCritic;
    public bool isIdiot;
}
