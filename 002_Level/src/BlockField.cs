/*
 * Holds a base cost, a resource key and a list of upgrade prices, and links that key to the active
 * player profile. The resource's name is the profile key: GetCountResource reads the stored count
 * for it, and SaveUpgrade raises that count by one and saves the profile.
 */
using System.Collections.Generic;
using UnityEngine;
using Belmera.Game.Resources;
using System;
using Belmera.Utils.Singleton;
using Belmera.Common.Profiles;
using Profile;

/// <summary>
/// Serializable so it can be edited as a field inside the config assets.
/// </summary>
[Serializable]
public class BlockField //Обертка для цены
{
    [SerializeField]
    private int cost;
    [SerializeField]
    private Resource resource; //ключ 

    [LabeledArray(new string[] { "Upgrade_0", "Upgrade_1", "Upgrade_2" })] //Подводка к черному ящику цен и улучшений
    [SerializeField]
    private List<CostToPrice> priceCostUpgrade;
    public int Cost => cost;
    public Resource Resource => resource;
    public List<CostToPrice> PriceCostUpgrade => priceCostUpgrade;

    /// <summary>
    /// The incoming list is copied into a new list, so later changes to the caller's list do not
    /// reach this field; a null list throws from AddRange.
    /// </summary>
    public BlockField(int cost, List<CostToPrice> priceCostUpgrade, Resource resource)
    {
        this.priceCostUpgrade = new List<CostToPrice>();
        this.cost = cost;
        this.priceCostUpgrade.AddRange(priceCostUpgrade);
        this.resource = resource;
    }

    /// <summary>
    /// The stored count is cast to int, which truncates it, and then clamped. For example, a stored
    /// 4 with maxValue 3 returns 3, and a negative count returns 0.
    /// </summary>
    public int GetCountResource(int maxValue)
    {
        var getResource = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>().GetPersistentResourceCount(resource.name);
        return Mathf.Clamp((int)getResource, 0, maxValue);
    }

    /// <summary>
    /// Each call raises the stored count by one and saves at once, so two calls raise it by two.
    /// </summary>
    public void SaveUpgrade()
    {
        var getProfile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<TastySecretsPlayerProfile>();
        getProfile.SavePersistentResourceCount(resource.name,
            getProfile.GetPersistentResourceCount(resource.name) + 1);
        SceneSingleton<ProfileManager>.Instance.SaveActiveProfile();
    }
}

[Serializable]
public class CostToPrice //Стоимость апгрейда сущности
{
    public int upgradeDo; //цена за апгрейд
    public int cost; //какой апгейд
}
